/*
 * Sets up the settings screen. Start copies the idle-time, music and sound values from Player into
 * three sliders. Each slider change is then written back to Player. Social buttons first open the
 * "MathExcercises" popup and only act when it closes with a true result. On success, the handler
 * logs an event and opens the page for the stored button index.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour
{
	#region Interface
	[SerializeField] private tk2dUIScrollbar clockSlider;
	[SerializeField] private tk2dUIScrollbar musicSlider;
	[SerializeField] private tk2dUIScrollbar soundSlider;
	#endregion

	/// <summary>
	/// Stores the Indexer value of the last social button clicked until the popup closes.
	/// </summary>
	private int selectedSocialIndex;

	private void Start()
	{
		// The sliders get their values before the scroll handlers are attached, so these first
		// values don't pass through the handlers.
		clockSlider.Value = Player.Instance.MaxIdleTime;
		musicSlider.Value = Player.Instance.MusicVolume;
		soundSlider.Value = Player.Instance.SoundVolume;
		
		clockSlider.OnScroll += ClockSliderDidChangedValue;
		musicSlider.OnScroll += MusicSliderDidChangedValue;
		soundSlider.OnScroll += SoundSliderDidChangedValue;
	}
	
	private void Update()
	{

	}

	public void HomeButtonPressed()
	{
		Application.LoadLevel("StartPage");
	}

	public void SocialButtonClicked(tk2dUIItem clickedItem)
	{
		selectedSocialIndex = clickedItem.GetComponent<Indexer>().index;
		// Each click subscribes once. OnPopupHide removes the subscription again when the popup
		// closes.
		PopupManager.GetWndManager().OnHide += OnPopupHide;
		PopupManager.GetWndManager().ShowWnd("MathExcercises", true ,false);
	}

	public void ClockSliderDidChangedValue(tk2dUIScrollbar bar)
	{
		// The idle timer is reset so that lowering the limit doesn't immediately put the screen to
		// sleep.
		Player.Instance.currentIdleTime = 0.0f;

		// SleepScript reads this value as hours, so 0.5 means 1800 seconds. A value of 0 turns
		// sleep off.
		Player.Instance.MaxIdleTime = bar.Value;
	}

	public void MusicSliderDidChangedValue(tk2dUIScrollbar bar)
	{
		// Activates the AudioController singleton before the current music is queried.
		SingletonMonoBehaviour<AudioController>.ActivateSingletonInstance();

		AudioController.GetCurrentMusic().volume = bar.Value;

		Player.Instance.MusicVolume = bar.Value;
	}

	public void SoundSliderDidChangedValue(tk2dUIScrollbar bar)
	{
		Player.Instance.SoundVolume = bar.Value;
	}

	private void OnPopupHide(bool result)
	{
		// Unsubscribes first, whatever the result, so later popups don't call this handler again.
		PopupManager.GetWndManager().OnHide -= OnPopupHide;

		if (result)
		{
			switch(selectedSocialIndex)
			{
			// Index 0 opens a store page chosen by platform and by the free or paid build. On any
			// other platform, only the events are logged. Indexes 1 to 4 open a fixed social page,
			// and any other index does nothing.
			case 0:
				Singleton<ExtrasKit>.Instance.LogFlurryEvent("Like");
                Analytics.gua.sendEventHit("SocialButton", "Like", null, 0);

			    if (Application.platform == RuntimePlatform.Android)
			    {
			        if (Singleton<ExtrasKit>.Instance.applicationType == ApplicationType.Free)
			            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.firstcoloringbook.free");
			        else
			            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.firstcoloringbook");
			    }
			    else if (Application.platform == RuntimePlatform.IPhonePlayer)
			    {
			        if (Singleton<ExtrasKit>.Instance.applicationType == ApplicationType.Free)
			            Application.OpenURL("https://itunes.apple.com/us/app/first-coloring/id000000001?ls=1&mt=8");
			        else
			            Application.OpenURL("https://itunes.apple.com/us/app/first-coloring/id000000002?ls=1&mt=8");
			    }

                break;
			case 1:
			    Application.OpenURL("https://www.facebook.com/examplestudio");
				Singleton<ExtrasKit>.Instance.LogFlurryEvent("Facebook");
                Analytics.gua.sendEventHit("SocialButton", "Facebook", null, 0);
				break;
			case 2:
			    Application.OpenURL("https://twitter.com/ExampleStudio");

				Singleton<ExtrasKit>.Instance.LogFlurryEvent("Twitter");
                Analytics.gua.sendEventHit("SocialButton", "Twitter", null, 0);
				break;
			case 3:
			    Application.OpenURL("https://plus.google.com/u/0/communities/000000000000000000000");
				Singleton<ExtrasKit>.Instance.LogFlurryEvent("GooglePlus");
                Analytics.gua.sendEventHit("SocialButton", "GooglePlus", null, 0);
				break;
			case 4:
			    Application.OpenURL("http://vk.com/examplestudio");
				Singleton<ExtrasKit>.Instance.LogFlurryEvent("VK");
                Analytics.gua.sendEventHit("SocialButton", "VK", null, 0);
				break;
			}
		}
	}
}
