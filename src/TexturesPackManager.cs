/*
 * Pools TexturesPack objects: Awake fills the free list with 23 packs, GetTexturesPack moves the
 * first free pack to the used list, and the free methods move packs back.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturesPackManager : wqGlobalSingletonBehaviour<TexturesPackManager>
{
	int maxPacks = 23;

	List<TexturesPack> packs = new List<TexturesPack>();

	List<TexturesPack> usedPacks = new List<TexturesPack>();

	public override void Awake()
	{
		base.Awake();

		for(int i = 0; i < maxPacks; i++)
		{
			AddTexturePack();
		}
	}

	void AddTexturePack()
	{
		packs.Add(new TexturesPack());
	}

	public TexturesPack GetTexturesPack()
	{
		// An empty pool grows by one pack instead of failing, so more than 23 packs can exist.
		if(packs.Count <= 0)
		{
			AddTexturePack();
		}

		TexturesPack pack = packs[0];
		usedPacks.Add(packs[0]);
		packs.RemoveAt(0);

		return pack;
	}

	public void FreeTexturesPack(TexturesPack pack)
	{
		if(pack == null) return;

		packs.Add(pack);
		usedPacks.Remove(pack);
	}

	public void FreeAllTexturesPacks()
	{
		packs.AddRange(usedPacks);
		usedPacks.Clear();
	}
}
