/*
 * Plays a one-second particle burst themed by the player's current magic type. Animate picks the
 * star, heart or flower textures and a matching sound, and sets isAnimating. The coroutine gives
 * each child particle system the basic layer's sorting, gives it the texture at the same index as
 * the child, and plays it. After one second it stops them all and clears isAnimating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicEffect : MonoBehaviour 
{
	public tk2dSprite basicLayer;

	public bool isAnimating = false;

	[SerializeField] private List<Texture> stars;
	[SerializeField] private List<Texture> hearts;
	[SerializeField] private List<Texture> flowers;

	private List<Texture> toUseTextures;

	private string soundNameToPlay;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void Animate()
	{
		isAnimating = true;
		switch(Player.Instance.CurrMagicType)
		{
			case MagicType.kMagic_Stars:
			{
				toUseTextures = stars;
				soundNameToPlay = "MagicEffect0";
			}
			break;
			case MagicType.kMagic_Hearts:
			{
				toUseTextures = hearts;
				soundNameToPlay = "MagicEffect1";
			}
			break;
			case MagicType.kMagic_Flowers:
			{
				toUseTextures = flowers;
				soundNameToPlay = "MagicEffect2";
			}
			break;
		}	

		StartCoroutine(AnimateCoroutine());
	}

	IEnumerator AnimateCoroutine()
	{
		int childCount = transform.childCount;
		AudioController.Play(soundNameToPlay);
		for(int i=0; i<childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			// Copying basicLayer's sorting layer and order puts the particles in the same draw
			// slot as that sprite.
			child.GetComponent<ParticleSystem>().renderer.sortingLayerID = basicLayer.renderer.sortingLayerID;
			child.GetComponent<ParticleSystem>().renderer.sortingOrder = basicLayer.renderer.sortingOrder;
			// Child i takes texture i, so the chosen list needs at least as many entries as there
			// are children.
			child.GetComponent<ParticleSystem>().renderer.material.mainTexture = toUseTextures[i];
			child.GetComponent<ParticleSystem>().gameObject.SetActive(true);
			child.GetComponent<ParticleSystem>().Play();
		}

		yield return new WaitForSeconds(1.0f);

		for(int i=0; i<childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			child.GetComponent<ParticleSystem>().Stop();
		}
		isAnimating = false;
	}
}
