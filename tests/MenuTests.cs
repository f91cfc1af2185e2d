/*
 * Drives the main menu scene through the GameTest helpers and checks its three pages of portrait
 * items, paging by button and by swipe, and where a tap on an item or a button sends the player.
 * Portraits reads a page's items and asserts that each item's sprite name and lock state agree
 * with its index before it returns the indices, so every page comparison checks those as well.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>Portrait numbers of a page, checked against the items' own indices.</summary>
	private static int[] Portraits(Transform page)
	{
		return Enumerable.Range(0, page.childCount).Select(i =>
		{
			MenuItemScript item = page.GetChild(i).GetComponent<MenuItemScript>();
			// Sprite names carry the index padded to two digits: index 7 gives main_menu_item_07
			// and index 13 gives main_menu_item_13.
			Assert.Equal("main_menu_item_" + item.index.ToString("D2"), item.portrait.CurrentSprite.name);
			// The locker shows exactly on indices above 9, that is on the second ten.
			Assert.Equal(item.index > 9, item.locker.gameObject.activeSelf);
			return item.index;
		}).ToArray();
	}

	private static int[] From(int first)
	{
		// Ten consecutive indices from first: From(10) is 10 through 19.
		return Enumerable.Range(first, 10).ToArray();
	}

	[Fact]
	public void MenuShowsThreePagesOfTenAndPagesForwardWithTheMovedPageRenumbered()
	{
		Open("MainMenu");
		Transform items = Find("Items").transform;
		// With lastParity as it starts, the middle page shows 0 to 9 and both of its neighbours
		// show 10 to 19.
		Assert.Equal(new[] { From(10), From(0), From(10) }, new[] { 0, 1, 2 }.Select(i => Portraits(items.GetChild(i))));
		float start = items.position.x;

		Play.Tap("Forward");
		Play.Wait(0.6f);
		// One page step moves the row 6.5 units to the left, compared to three decimals, within
		// 0.6 seconds of frames.
		Assert.Equal(start - 6.5f, items.position.x, 3);
		// The page that scrolled off on the left moves to the far end as child 2 and is
		// renumbered: Page0 showed 10 to 19 before and now shows 0 to 9.
		Assert.Equal("Page0", items.GetChild(2).name);
		Assert.Equal(From(0), Portraits(items.GetChild(2)));

		Play.Tap("Home");
		// Home only records StartPage as the level to load; the scene actually opened is the
		// Loader.
		Assert.Equal("StartPage", Player.Instance.levelToLoadName);
		Assert.Equal("Loader", Engine.loadedLevelName);
	}

	[Fact]
	public void ForwardThenBackwardRenumbersBackToTheStart()
	{
		// lastParity 0 flips the starting layout, so the middle page shows 10 to 19.
		Player.Instance.lastParity = 0;
		Open("MainMenu");
		Transform items = Find("Items").transform;
		Assert.Equal(From(10), Portraits(items.GetChild(1)));

		Play.Tap("Forward");
		Play.Wait(0.6f);
		Assert.Equal(From(10), Portraits(items.GetChild(2)));
		Play.Tap("Backward");
		Play.Wait(0.6f);
		// Backward undoes the forward step: the pages return to their first order and their
		// starting numbering.
		Assert.Equal(new[] { "Page0", "Page1", "Page2" }, new[] { 0, 1, 2 }.Select(i => items.GetChild(i).name));
		Assert.Equal(new[] { From(0), From(10), From(0) }, new[] { 0, 1, 2 }.Select(i => Portraits(items.GetChild(i))));
	}

	[Fact]
	public void ShortSwipeSpringsBackAndLongSwipePages()
	{
		Open("MainMenu");
		Transform items = Find("Items").transform;
		float start = items.position.x;

		Play.Swipe(-30f);
		Play.Wait(0.6f);
		// A 30 pixel drag stays under the paging threshold and springs back, while 100 pixels
		// pages forward like the Forward button.
		Assert.Equal(start, items.position.x, 3);
		Assert.Equal("Page0", items.GetChild(0).name);

		Play.Swipe(-100f);
		Play.Wait(0.6f);
		Assert.Equal(start - 6.5f, items.position.x, 3);
		Assert.Equal("Page0", items.GetChild(2).name);
	}

	[Fact]
	public void UnlockedItemOpensItsPaintingThroughTheLoader()
	{
		Open("MainMenu");
		// Under the default layout Frame 14 opens painting 3 and stores parity 1; with lastParity
		// 0, Frame 13 opens painting 12, so the frame number alone does not decide the painting.
		Play.Tap("Frame", 14);
		Assert.Equal(3, Player.Instance.paintingIndex);
		Assert.Equal(1, Player.Instance.lastParity);
		Assert.Equal("Painting", Player.Instance.levelToLoadName);
		Assert.Equal("Loader", Engine.loadedLevelName);
	}

	[Fact]
	public void FreeVersionGatesTheSecondTenAndOnlyAPassOpensTheStore()
	{
		Player.Instance.lastParity = 0;
		Open("MainMenu");
		Play.Tap("Frame", 13);
		Assert.True(Active("MathExcercises"));
		Answer(false);
		// A wrong answer closes the gate without opening a link or sending a hit.
		Assert.Empty(Application.openedURLs);
		Assert.Empty(Analytics.gua.hits);

		Play.Tap("Frame", 13);
		Answer(true);
		// Only a right answer records BuyButtonPressed, sends it as an ApplicationEvent hit and
		// opens a single URL, while the menu stays loaded.
		Assert.Equal(new[] { "BuyButtonPressed" }, Singleton<ExtrasKit>.Instance.events);
		Assert.Equal(new[] { "ApplicationEvent/BuyButtonPressed" }, Analytics.gua.hits);
		Assert.Single(Application.openedURLs);
		Assert.Equal("MainMenu", Engine.loadedLevelName);
	}

	[Fact]
	public void FullVersionOpensTheSecondTenAndRemembersItsHalf()
	{
		Singleton<ExtrasKit>.Instance.applicationType = ApplicationType.Full;
		Player.Instance.lastParity = 0;
		Open("MainMenu");
		// In the full version the locker on item 13 is hidden, and the tap goes straight to the
		// Loader with no gate.
		Assert.False(Active("Locker", 13));
		Play.Tap("Frame", 13);
		Assert.Equal(12, Player.Instance.paintingIndex);
		Assert.Equal(0, Player.Instance.lastParity);
		Assert.Equal("Loader", Engine.loadedLevelName);
	}
}
