/*
 * Checks the scene's decal and texture-pack pools (handing out, growing when empty, taking back)
 * and the counter that reports when a painted chunk passes 90 percent filled or cleared. Chunk
 * builds a two-unit square mesh chunk, and Sweep touches it on a 0.03 grid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
	[Fact]
	public void DecalPoolHandsOutGrowsWhenEmptyAndTakesBackOnce()
	{
		Open("Splash");
		DecalManager pool = DecalManager.Instance;
		Assert.Same(Find("DecalManager").GetComponent<DecalManager>(), pool);
		// The pool starts with twenty decals as its children.
		Assert.Equal(20, pool.transform.childCount);
		List<string> events = new List<string>();
		for(int i = 0; i < 20; i++)
		{
			DecalBase decal = pool.transform.GetChild(i).GetComponent<DecalBase>();
			decal.OnAddToScene += go => events.Add("add");
			decal.OnRemoveFromScene += go => events.Add("remove");
		}

		// The 21st request creates a new child, and only the starting twenty carry handlers, so
		// exactly twenty adds are counted.
		GameObject[] items = Enumerable.Range(0, 21).Select(i => pool.GetItem<DecalBrush>()).ToArray();
		Assert.Equal(21, items.Distinct().Count());
		Assert.All(items, item => Assert.True(item.activeSelf));
		Assert.Equal(21, pool.transform.childCount);
		Assert.Equal(20, events.Count(e => e == "add"));

		pool.FreeItem(items[0]);
		// Freeing the same decal twice counts a single remove.
		pool.FreeItem(items[0]);
		Assert.False(items[0].activeSelf);
		Assert.Equal(1, events.Count(e => e == "remove"));
		pool.FreeAll();
		Assert.All(items, item => Assert.False(item.activeSelf));
		// FreeAll skips the decal that is already free: that one remove plus 19 more from the
		// starting twenty give 20; the grown decal has no handler.
		Assert.Equal(20, events.Count(e => e == "remove"));
		// After FreeAll, the first decal handed out is the first one again.
		Assert.Same(items[0], pool.GetItem<DecalBrush>());
	}

	[Fact]
	public void TexturePoolHandsOutItsPacksThenGrowsAndTakesThemBack()
	{
		Open("Splash");
		TexturesPackManager pool = TexturesPackManager.Instance;
		TexturesPack[] packs = Enumerable.Range(0, 24).Select(i => pool.GetTexturesPack()).ToArray();
		Assert.Equal(24, packs.Distinct().Count());
		pool.FreeTexturesPack(packs[5]);
		// A freed pack is the next one handed out.
		Assert.Same(packs[5], pool.GetTexturesPack());
		pool.FreeAllTexturesPacks();
		Assert.Equal(packs.ToHashSet(), Enumerable.Range(0, 24).Select(i => pool.GetTexturesPack()).ToHashSet());
		// With all 24 packs taken again, one more request creates a new pack.
		Assert.DoesNotContain(pool.GetTexturesPack(), packs);
	}

	/// <summary>A square chunk two units across, in front of z 0, whose rows reach its right edge.</summary>
	private static ChunkPaintedPercents Chunk(List<string> events)
	{
		GameObject go = new GameObject("Chunk");
		// Vertices are offset by this position, so the square spans -1 to 1 in x and y at z 1.
		go.transform.position = new Vector3(0f, 0f, 1f);
		go.AddComponent<MeshCollider>().sharedMesh = new Mesh
		{
			vertices = new[] { new Vector3(-1f, -1f), new Vector3(1f, -1f), new Vector3(1f, 1f), new Vector3(-1f, 1f) },
			triangles = new[] { 0, 1, 2, 0, 2, 3 }
		};
		ChunkPaintedPercents chunk = new ChunkPaintedPercents();
		chunk.Init(go);
		chunk.OnChunkFilled += (c, more) => events.Add("filled");
		chunk.OnChunkCleared += (c, more) => events.Add("cleared");
		return chunk;
	}

	/// <summary>Touches every spot of the chunk, or of its left part up to x.</summary>
	private static void Sweep(System.Action<Vector3> touch, float upToX = 1f)
	{
		for(float y = -1f; y <= 1f; y += 0.03f)
		{
			for(float x = -1f; x <= upToX; x += 0.03f)
			{
				touch(new Vector3(x, y));
			}
		}
	}

	[Fact]
	public void ChunkRaisesFilledAndClearedOnceAtNinetyPercent()
	{
		List<string> events = new List<string>();
		ChunkPaintedPercents chunk = Chunk(events);
		// Stopping at x 0.3 covers about 65 percent of the width, under the 90 percent mark, so
		// nothing is raised yet.
		Sweep(p => chunk.Paint(p, 3), 0.3f);
		Assert.Empty(events);
		Sweep(p => chunk.Paint(p, 3));
		Sweep(p => chunk.Paint(p, 3));
		// A second full sweep in the same colour raises nothing more: filled comes once.
		Assert.Equal(new[] { "filled" }, events);
		Sweep(p => chunk.Erase(p));
		Assert.Equal(new[] { "filled", "cleared" }, events);

		chunk.PaintAll(false);
		chunk.EraseAll(true);
		chunk.PaintAll(true);
		// The flag decides whether a bulk call raises its event: PaintAll(false) adds nothing,
		// EraseAll(true) adds cleared, and PaintAll(true) adds filled.
		Assert.Equal(new[] { "filled", "cleared", "cleared", "filled" }, events);
	}

	[Fact]
	public void ChunkPaintedInANewColourIsClearedFirst()
	{
		List<string> events = new List<string>();
		ChunkPaintedPercents chunk = Chunk(events);
		Sweep(p => chunk.Paint(p, 1));
		Sweep(p => chunk.Paint(p, 2), 0.3f);
		// Colour 2 over a chunk filled with colour 1 starts a new count: 65 percent raises
		// nothing, and a full sweep raises filled again.
		Assert.Equal(new[] { "filled" }, events);
		Sweep(p => chunk.Paint(p, 2));
		Assert.Equal(new[] { "filled", "filled" }, events);
	}
}
