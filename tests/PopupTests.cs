/*
 * Opens popups directly through the window manager and checks how the math gate and the more-apps
 * window close and which pages they open. Popup steps one frame after ShowWnd before the test acts
 * on the window.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupTests : GameTest
{
	private static void Popup(string name)
	{
		PopupManager.GetWndManager().ShowWnd(name, true, false);
		Engine.Step(Play.FrameTime);
	}

	[Fact]
	public void GateClosesTrueOnTheRightAnswerAndFalseOnAWrongOneCloseOrIdle()
	{
		Open("StartPage");
		List<bool> results = new List<bool>();
		// Each hide reports one result, and only a right answer reports true.
		PopupManager.GetWndManager().OnHide += results.Add;

		Popup("MathExcercises");
		Answer(true);
		Assert.False(Active("MathExcercises"));
		Popup("MathExcercises");
		Answer(false);
		Popup("MathExcercises");
		Play.Tap("Close");
		Popup("MathExcercises");
		Play.Wait(4.5f);
		Assert.True(Active("MathExcercises"));
		Play.Wait(0.6f);
		// Left idle, the gate closes by itself between 4.5 and 5.1 seconds and reports false.
		Assert.False(Active("MathExcercises"));
		Assert.Equal(new[] { true, false, false, false }, results);
	}

	[Fact]
	public void MoreAppsPreviewOpensItsPageOnlyPastTheGate()
	{
		Open("StartPage");
		Popup("MoreApps");
		Play.Tap("Preview1");
		// A preview tap first closes MoreApps and opens the gate; after a wrong answer neither a
		// link nor an event is recorded.
		Assert.False(Active("MoreApps"));
		Assert.True(Active("MathExcercises"));
		Answer(false);
		Assert.Empty(Application.openedURLs);
		Assert.Empty(Singleton<ExtrasKit>.Instance.events);

		Popup("MoreApps");
		Play.Tap("Preview1");
		Answer(true);
		Assert.Equal(new[] { "https://play.example/store/apps/details?id=example.studio.puzzleforboysfree" }, Application.openedURLs);
		Assert.Equal(new[] { "LargePuzzlesCollection" }, Singleton<ExtrasKit>.Instance.events);
		Assert.Equal(new[] { "MoreApps/LargePuzzlesCollection" }, Analytics.gua.hits);
	}

	[Fact]
	public void MoreAppsOpensThePageOfThePlatformAndClosesByButtonOrIdle()
	{
		Open("StartPage");
		Application.platform = RuntimePlatform.IPhonePlayer;
		Popup("MoreApps");
		Play.Tap("Preview0");
		Answer(true);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Popup("MoreApps");
		Play.Tap("Preview2");
		Answer(true);
		// On the Linux player the preview still records its event but opens no URL, so only the
		// iPhone tap adds a link.
		Assert.Equal(new[] { "https://appstore.example/app/animal-puzzles-free" }, Application.openedURLs);
		Assert.Equal(new[] { "AnimalPuzzles", "LearnNumbers" }, Singleton<ExtrasKit>.Instance.events);

		Popup("MoreApps");
		Play.Tap("Close");
		Assert.False(Active("MoreApps"));
		Popup("MoreApps");
		Play.Wait(5.1f);
		// Left idle, MoreApps closes within 5.1 seconds, and closing opens nothing.
		Assert.False(Active("MoreApps"));
		Assert.Single(Application.openedURLs);
	}
}
