using System;
using UnityEngine;

/// <summary>
/// The scene's window manager. Each window is a child object named after it; hiding one raises
/// OnHide with the window's result.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager wndManager;

	public event Action<bool> OnHide;

	public static PopupManager GetWndManager()
	{
		return wndManager;
	}

	void Awake()
	{
		wndManager = this;
	}

	/// <summary>
	/// A window already shown stays as it is.
	/// </summary>
	public void ShowWnd(string name, bool flag0, bool flag1)
	{
		wqWindowCustomClip wnd = FindWnd(name);
		if(wnd.gameObject.activeSelf)
		{
			return;
		}
		wnd.gameObject.SetActive(true);
		wnd.Show();
	}

	public void HideWnd(string name, bool flag0, bool flag1, bool result)
	{
		wqWindowCustomClip wnd = FindWnd(name);
		wnd.Hide();
		wnd.gameObject.SetActive(false);
		if(OnHide != null)
		{
			OnHide(result);
		}
	}

	private wqWindowCustomClip FindWnd(string name)
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			if(transform.GetChild(i).name == name)
			{
				return transform.GetChild(i).GetComponent<wqWindowCustomClip>();
			}
		}
		return null;
	}
}
