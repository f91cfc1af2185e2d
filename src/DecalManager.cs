/*
 * Keeps per-type pools of decal GameObjects made from prefabs loaded from Resources. Awake
 * registers the DecalBrush prefab and pre-creates 20 inactive copies under the manager. GetItem
 * hands out the first free copy, adding one more when the pool is empty, then activates it and
 * raises its add event. FreeItem and FreeAll raise the remove event, deactivate and reparent the
 * objects, and return them to the free list. usedItems maps each handed-out object to its type, so
 * it goes back to the right list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecalManager : wqGlobalSingletonBehaviour<DecalManager>
{
	private Dictionary<System.Type, List<GameObject>> freeItems = new Dictionary<System.Type, List<GameObject>>();
	private Dictionary<GameObject, System.Type> usedItems =  new Dictionary<GameObject, System.Type>();
	private Dictionary<System.Type, GameObject> prefabs = new Dictionary<System.Type, GameObject>();

	private int startNum_DecalBrush = 20;
	
	public override void Awake()
	{
		base.Awake();

		GameObject goDecalBrush = Resources.Load<GameObject>("Decals/DecalBrush");
		if(goDecalBrush != null)
		{
			prefabs.Add(typeof(DecalBrush), goDecalBrush);
			freeItems.Add(typeof(DecalBrush), new List<GameObject>());
			for(int i = 0; i < startNum_DecalBrush; i++)
			{
				AddItem<DecalBrush>(); 
			}
		}
	}
	
	private void AddItem<T>()
	{
		GameObject obj = null;
		if(prefabs.ContainsKey(typeof(T)))
		{
			obj = Instantiate(prefabs[typeof(T)]) as GameObject;
			obj.transform.parent = gameObject.transform;
			obj.gameObject.SetActive(false);
			freeItems[typeof(T)].Add(obj);
		}
	}
	
	public GameObject GetItem<T>()
	{
		GameObject obj = null;
		// Types with no registered prefab yield null.
		if(prefabs.ContainsKey (typeof(T)) && freeItems.ContainsKey(typeof(T)))
		{
			if(freeItems[typeof(T)].Count == 0)
			{
				AddItem<T>();
			}
			if(freeItems[typeof(T)].Count > 0)
			{
				
				obj = freeItems[typeof(T)][0];
				usedItems.Add(obj, typeof(T));	
				freeItems[typeof(T)].RemoveAt(0);
			}
		}
		
		if(obj != null)
		{
			obj.SetActive(true);
			obj.GetComponent<DecalBase>().Event_OnAddToScene();
		}
		return obj;
	}
	
	public void FreeItem(GameObject item)
	{
		if(item == null)
		{
			return;
		}
		if(usedItems.ContainsKey(item))
		{
			System.Type type = usedItems[item];
			item.GetComponent<DecalBase>().Event_OnRemoveFromScene();
			item.SetActive(false);
			// Reparenting under the manager undoes any parent the caller set while the item was in
			// use.
			item.transform.parent = gameObject.transform;
			freeItems[type].Add(item);
			usedItems.Remove(item); 
		}
	}
	
	public void FreeAll()
	{
		foreach(GameObject obj in usedItems.Keys)
		{
			System.Type type = usedItems[obj];
			obj.GetComponent<DecalBase>().Event_OnRemoveFromScene();
			obj.SetActive(false);
			obj.transform.parent = gameObject.transform;
			freeItems[type].Add(obj);	
		}
		
		// Cleared after the loop because a dictionary cannot be changed while its keys are being
		// enumerated.
		usedItems.Clear();
	}
}
