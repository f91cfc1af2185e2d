/*
 * Opens the splash, loader and settings scenes and checks their timing, the saved settings and the
 * gated social buttons. The loader test steps frame by frame until the level changes, checking the
 * progress dots on every frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	[Fact]
	public void SplashLoadsTheSettingsShowsTheLettersInTurnThenTheStartPage()
	{
		PlayerPrefs.SetFloat("MusicVolume", 0.3f);
		Open("Splash");
		// The splash reads the saved music volume into Player before the test looks.
		Assert.Equal(0.3f, Player.Instance.MusicVolume);
		Assert.Equal("Splash", AudioController.GetCurrentMusic().name);
		Assert.True(Active("Letter", 1));
		Assert.False(Active("Letter", 2));
		// Letters appear about half a second apart, all 14 are shown by 5.55 seconds, and the
		// start page loads between 5.55 and 7.05 seconds.
		Play.Wait(0.55f);
		Assert.True(Active("Letter", 2));
		Assert.False(Active("Letter", 3));
		Play.Wait(5f);
		Assert.All(Enumerable.Range(1, 14), i => Assert.True(Active("Letter", i)));
		Assert.Equal("Splash", Engine.loadedLevelName);
		Play.Wait(1.5f);
		Assert.Equal("StartPage", Engine.loadedLevelName);
	}

	[Fact]
	public void LoaderLightsItsDotsInOrderUnderTheMushroomThenLoadsTheLevelAsked()
	{
		Player.Instance.levelToLoadName = "Settings";
		Open("Loader");
		Transform progress = Find("Progress").transform;
		Transform mushroom = progress.GetChild(0);
		Transform[] dots = Enumerable.Range(1, 4).Select(progress.GetChild).ToArray();
		Assert.Equal("Mushroom", mushroom.name);
		// Dots are 2.3 units apart from the mushroom; rounding to three places removes float
		// error.
		Assert.Equal(new[] { 0f, 2.3f, 4.6f, 6.9f }, dots.Select(d => d.position.x - mushroom.position.x).Select(x => (float)System.Math.Round(x, 3)));
		Play.Wait(0.65f);
		Assert.Equal("caterpillar_eyes_1", Sprite("CaterpillarEyes"));

		int lit = 0;
		// The 1000 frame cap ends the loop even if the Loader never moves on.
		for(int frame = 0; frame < 1000 && Engine.loadedLevelName == "Loader"; frame++)
		{
			bool[] on = dots.Select(d => d.GetComponent<tk2dSprite>().CurrentSprite.name == "loader_dot_on").ToArray();
			int count = on.Count(b => b);
			// Lit dots always form a prefix from the first, and their count never goes down.
			Assert.True(on.Take(count).All(b => b) && count >= lit);
			if(count > 0)
			{
				// The mushroom sits on the last lit dot.
				Assert.Equal(dots[count - 1].position, mushroom.position);
			}
			lit = count;
			Engine.Step(Play.FrameTime);
		}
		Assert.Equal(4, lit);
		Assert.Equal("Settings", Engine.loadedLevelName);
	}

	[Fact]
	public void SettingsSlidersStartFromPlayerAndSetIt()
	{
		Player.Instance.MaxIdleTime = 0.5f;
		Player.Instance.MusicVolume = 0.7f;
		Player.Instance.SoundVolume = 0.2f;
		Open("Settings");
		AudioController.PlayMusic("Theme");
		Assert.Equal(new[] { 0.5f, 0.7f, 0.2f }, new[] { "Clock", "Music", "Sound" }.Select(s => Find(s).GetComponent<tk2dUIScrollbar>().Value));

		Player.Instance.currentIdleTime = 100f;
		Play.Slide("Clock", 0.25f);
		Play.Slide("Music", 0.4f);
		Play.Slide("Sound", 0.6f);
		Assert.Equal(0.25f, Player.Instance.MaxIdleTime);
		// Moving the clock slider also resets the current idle time.
		Assert.Equal(0f, Player.Instance.currentIdleTime, 1);
		Assert.Equal(0.4f, Player.Instance.MusicVolume);
		// The music volume applies at once to the music already playing.
		Assert.Equal(0.4f, AudioController.GetCurrentMusic().volume);
		Assert.Equal(0.6f, Player.Instance.SoundVolume);

		Play.Tap("Home");
		Assert.Equal("StartPage", Engine.loadedLevelName);
	}

	[Fact]
	public void SettingsSurviveANewLoadAndDefaultWhenNeverSaved()
	{
		Player.Instance.Load();
		// Values that were never saved load as 1.
		Assert.Equal(new[] { 1f, 1f, 1f }, new[] { Player.Instance.MaxIdleTime, Player.Instance.MusicVolume, Player.Instance.SoundVolume });
		Player.Instance.MaxIdleTime = 0.25f;
		Player.Instance.MusicVolume = 0.5f;
		Player.Instance.SoundVolume = 0f;

		// Clearing the private static instance makes the next Player.Instance a new object, so
		// Load has to read the stored values back.
		typeof(Player).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Player.Instance.Load();
		Assert.Equal(new[] { 0.25f, 0.5f, 0f }, new[] { Player.Instance.MaxIdleTime, Player.Instance.MusicVolume, Player.Instance.SoundVolume });
	}

	[Fact]
	public void SocialButtonOpensItsPageOnlyPastTheGate()
	{
		Open("Settings");
		Play.Tap("Facebook");
		Answer(false);
		Assert.Empty(Application.openedURLs);

		Play.Tap("Facebook");
		// Each button opens one link and records its event and a SocialButton hit only after a
		// right answer.
		Answer(true);
		Play.Tap("Like");
		Answer(true);
		Assert.Equal(new[] { "https://www.facebook.com/examplestudio", "https://play.google.com/store/apps/details?id=com.example.firstcoloringbook.free" }, Application.openedURLs);
		Assert.Equal(new[] { "Facebook", "Like" }, Singleton<ExtrasKit>.Instance.events);
		Assert.Equal(new[] { "SocialButton/Facebook", "SocialButton/Like" }, Analytics.gua.hits);
	}
}
