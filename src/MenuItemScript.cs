using UnityEngine;

public class MenuItemScript : MonoBehaviour 
{
	public tk2dSprite frame;
	public tk2dSprite portrait;
	public tk2dSprite locker;

	public int index;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Lock icon shows only in the free version, for indices above 9, as in MenuItemClicked.
	/// </summary>
	public void CheckLocker()
	{
		if(Singleton<ExtrasKit>.Instance.applicationType == ApplicationType.Free && index > 9)
		{
			locker.gameObject.SetActive(true);
		}
		else
		{
			locker.gameObject.SetActive(false);
		}
	}
}
