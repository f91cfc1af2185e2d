/*
 * Decal subclass that subscribes empty handlers to both base events on Awake.
 */
using UnityEngine;

public class DecalBrush : DecalBase
{
	void Awake()
	{
		OnAddToScene += HandleOnAddToScene;
		OnRemoveFromScene += HandleOnRemoveFromScene;
	}

	void HandleOnAddToScene (GameObject obj)
	{
	}

	void HandleOnRemoveFromScene (GameObject obj)
	{
	}
}
