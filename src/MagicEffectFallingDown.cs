/*
 * Same themed particle setup as the burst effect, but sorted with the shadow sprite, run for two
 * seconds, with no sound and no busy flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicEffectFallingDown : MonoBehaviour 
{
	public tk2dSprite shadowSprite;

	[SerializeField] private List<Texture> stars;
	[SerializeField] private List<Texture> hearts;
	[SerializeField] private List<Texture> flowers;
	
	private List<Texture> toUseTextures;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Animate()
	{
		switch(Player.Instance.CurrMagicType)
		{
			case MagicType.kMagic_Stars:
			{
				toUseTextures = stars;	
			}
			break;
			case MagicType.kMagic_Hearts:
			{
				toUseTextures = hearts;	
			}
			break;
			case MagicType.kMagic_Flowers:
			{
				toUseTextures = flowers;	
			}
			break;
		}	

		StartCoroutine(AnimateCoroutine());
	}

	IEnumerator AnimateCoroutine()
	{
		int childCount = transform.childCount;
		for(int i=0; i<childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			child.GetComponent<ParticleSystem>().renderer.sortingLayerID = shadowSprite.renderer.sortingLayerID;
			child.GetComponent<ParticleSystem>().renderer.sortingOrder = shadowSprite.renderer.sortingOrder;
			int index = i;
			// Children past the end of the list wrap around: with 3 textures, children 3, 4 and 5
			// use textures 0, 1 and 2.
			if(index > toUseTextures.Count - 1)
			{
				index = Mathf.Abs(i - toUseTextures.Count);
			}
			child.GetComponent<ParticleSystem>().renderer.material.mainTexture = toUseTextures[index];
			child.GetComponent<ParticleSystem>().gameObject.SetActive(true);
			child.GetComponent<ParticleSystem>().Play();
		}

		yield return new WaitForSeconds(2.0f);

		for(int i=0; i<childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			child.GetComponent<ParticleSystem>().Stop();
		}
	}
}
