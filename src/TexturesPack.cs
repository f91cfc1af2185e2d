/*
 * Holds one set of render textures: a mask plus two decal and two border targets.
 */
using UnityEngine;

public class TexturesPack
{
	RenderTexture maskTexture;

	RenderTexture[] decalTexture = new RenderTexture[2];

	RenderTexture[] borderTexture = new RenderTexture[2];

	public TexturesPack()
	{
		// Each texture is 512 by 512 ARGB32 with a 16-bit depth buffer, and Create allocates it
		// when the pack is built rather than on first use.
		maskTexture = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
		maskTexture.Create();

		decalTexture[0] = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
		decalTexture[0].Create();
		decalTexture[1] = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
		decalTexture[1].Create();

		borderTexture[0] = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
		borderTexture[0].Create();
		borderTexture[1] = new RenderTexture(512, 512, 16, RenderTextureFormat.ARGB32);
		borderTexture[1].Create();
	}
}
