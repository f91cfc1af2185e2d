using UnityEngine;

/// <summary>
/// Base of the popup windows that PopupManager shows and hides.
/// </summary>
public class wqWindowCustomClip : MonoBehaviour
{
	public virtual void Show()
	{
	}

	public virtual void Hide()
	{
	}
}
