/*
 * Base component for pooled decals: a pool calls the two Event_ methods, which raise the add and
 * remove events with this component's own GameObject.
 */
using UnityEngine;

public class DecalBase : MonoBehaviour 
{
	public delegate void OnAction(GameObject obj);
	public event OnAction OnAddToScene;
	public event OnAction OnRemoveFromScene;

	public ItemType itemType = ItemType.kItem_NumItems;
	public bool isCanAddInCycle = true;

	public void Event_OnAddToScene()
	{
		if(OnAddToScene!=null)
		{
			OnAddToScene(gameObject);
		}
	}

	public void Event_OnRemoveFromScene()
	{
		if(OnRemoveFromScene!=null)
		{
			OnRemoveFromScene(gameObject);
		}
	}
}
