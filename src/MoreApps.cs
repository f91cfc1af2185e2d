/*
 * Runs a popup that lists app previews and closes itself after five seconds without a left mouse
 * press. Show attaches AppPreviewClicked to the click event of each child under appsPreviewsRoot,
 * and Hide detaches it. A click stores that preview's index and hides this window. It then shows
 * the "MathExcercises" window and waits for its OnHide result. A true result logs two analytics
 * events and opens a store page chosen by the stored index and the current platform.
 */
using UnityEngine;

public class MoreApps : wqWindowCustomClip
{
	[SerializeField]
	private Transform appsPreviewsRoot;
	/// <summary>
	/// Seconds counted with no left press while the object is active. Hide and the auto-close both
	/// reset it.
	/// </summary>
	private float idleTime;
	/// <summary>
	/// Kept from the click until OnPopupHide runs, because the choice is only acted on after the
	/// second window closes.
	/// </summary>
	private int selectedIndex;

	public override void Show ()
	{
		base.Show ();
		int childCount = this.appsPreviewsRoot.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = this.appsPreviewsRoot.GetChild (i);
			// Each direct child must carry a tk2dUIItem, otherwise GetComponent returns null and
			// subscribing throws.
			child.GetComponent<tk2dUIItem> ().OnClickUIItem += this.AppPreviewClicked;
		}
	}

	public override void Hide ()
	{
		base.Hide ();
		this.idleTime = 0f;
		int childCount = this.appsPreviewsRoot.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = this.appsPreviewsRoot.GetChild (i);
			// Removing works because delegates compare by target and method, so Show/Hide pairs never
			// stack handlers.
			child.GetComponent<tk2dUIItem> ().OnClickUIItem -= this.AppPreviewClicked;
		}
	}

	private void Start ()
	{
	}

	private void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			this.idleTime = 0f;
		} else if (this.idleTime >= 5f) {
			this.idleTime = 0f;
			PopupManager.GetWndManager ().HideWnd ("MoreApps", true, true, false);
		} else if (gameObject.activeSelf) {
			this.idleTime += Time.deltaTime;
		}
	}

	public void CloseButtonClicked ()
	{
		PopupManager.GetWndManager ().HideWnd ("MoreApps", true, true, false);
	}

	public void AppPreviewClicked (tk2dUIItem clickedItem)
	{
		// The Indexer index selects the case in OnPopupHide. Values other than 0 to 3 open
		// nothing.
		this.selectedIndex = clickedItem.GetComponent<Indexer> ().index;
		PopupManager.GetWndManager ().HideWnd ("MoreApps", true, true, false);
		// Attached before ShowWnd so that window's result reaches OnPopupHide.
		PopupManager.GetWndManager ().OnHide += this.OnPopupHide;
		PopupManager.GetWndManager ().ShowWnd ("MathExcercises", true, false);
	}

	public void OnPopupHide (bool result)
	{
		// Detached first, so each click is handled once and later popups are ignored.
		PopupManager.GetWndManager ().OnHide -= this.OnPopupHide;
		if (result) {
			switch (this.selectedIndex) {
			case 0:
				Singleton<ExtrasKit>.Instance.LogFlurryEvent ("AnimalPuzzles");
				Analytics.gua.sendEventHit ("MoreApps", "AnimalPuzzles", null, 0);
				// Platforms other than these three open nothing, but the events are still logged.
				switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Application.OpenURL ("https://appstore.example/app/animal-puzzles-free");
					break;
				case RuntimePlatform.Android:
					Application.OpenURL ("https://play.example/store/apps/details?id=example.studio.animal.puzzles.free");
					break;
				case RuntimePlatform.WindowsPlayer:
					Application.OpenURL ("http://www.studio.example");
					break;
				}
				break;
			case 1:
				Singleton<ExtrasKit>.Instance.LogFlurryEvent ("LargePuzzlesCollection");
				Analytics.gua.sendEventHit ("MoreApps", "LargePuzzlesCollection", null, 0);
				switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Application.OpenURL ("https://appstore.example/app/big-puzzle-games-collection");
					break;
				case RuntimePlatform.Android:
					Application.OpenURL ("https://play.example/store/apps/details?id=example.studio.puzzleforboysfree");
					break;
				case RuntimePlatform.WindowsPlayer:
					Application.OpenURL ("http://www.studio.example");
					break;
				}
				break;
			case 2:
				Singleton<ExtrasKit>.Instance.LogFlurryEvent ("LearnNumbers");
				Analytics.gua.sendEventHit ("MoreApps", "LearnNumbers", null, 0);
				switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Application.OpenURL ("https://appstore.example/artist/example-developer");
					break;
				case RuntimePlatform.Android:
					Application.OpenURL ("https://play.example/store/apps/developer?id=Example+Studio");
					break;
				case RuntimePlatform.WindowsPlayer:
					Application.OpenURL ("http://www.studio.example");
					break;
				}
				break;
			case 3:
				Singleton<ExtrasKit>.Instance.LogFlurryEvent ("FairyTaleRepka");
				Analytics.gua.sendEventHit ("MoreApps", "FairyTaleRepka", null, 0);
				switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					Application.OpenURL ("https://appstore.example/artist/example-developer");
					break;
				case RuntimePlatform.Android:
					Application.OpenURL ("https://play.example/store/apps/developer?id=Example+Studio");
					break;
				case RuntimePlatform.WindowsPlayer:
					Application.OpenURL ("http://www.studio.example");
					break;
				}
				break;
			}
		}
	}
}
