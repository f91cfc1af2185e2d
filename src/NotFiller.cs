using UnityEngine;

/// <summary>
/// Marks a region where the fill tool is blocked while pressed; other tools stay allowed.
/// </summary>
public class NotFiller : MonoBehaviour 
{
	[SerializeField] private tk2dUIItem parent;

	public bool shouldAllow = true;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void OnNonFillerDown()
	{
		if(Player.Instance.CurrItemType == ItemType.kItem_Fill)
		{
			shouldAllow = false;
		}
		else
		{
			shouldAllow = true;
		}
	}

	public void OnNonFillerUp()
	{
		// Release always allows again.
		shouldAllow = true;
	}
}
