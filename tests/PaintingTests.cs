/*
 * Opens the Painting scene with chosen Player settings and works its tool, colour, magic, help,
 * gallery and back buttons, the no-fill zone, the sleeping hare and the idle animals, then checks
 * Player state, sprites, saved files, sounds and which objects are active. Highlighted and
 * PartColours read sprite colours as hex strings, so selection and the animal's painted parts are
 * compared as text. Several tests depend on scene timers, and each Play.Wait is chosen to land
 * just before or just after the moment a timer fires.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PaintingTests : GameTest
{
	private static readonly string[] Tools = { "Brush", "Fill" };
	/// <summary>
	/// Color01 to Color12 followed by Eraser, in one list so that highlight checks cover the eraser
	/// too.
	/// </summary>
	private static readonly string[] Colours = Enumerable.Range(1, 12).Select(i => "Color" + i.ToString("D2")).Append("Eraser").ToArray();

	/// <summary>Which of the buttons wear the green highlight.</summary>
	private static string[] Highlighted(string[] buttons)
	{
		// A button counts as selected only when its sprite colour prints exactly #85D733.
		return buttons.Where(b => Find(b).GetComponent<tk2dSprite>().color.ToString() == "#85D733").ToArray();
	}

	private static string[] PartColours()
	{
		// Only the first child of AnimalRoot is read, and only its first three parts.
		Transform animal = Find("AnimalRoot").transform.GetChild(0);
		return Enumerable.Range(0, 3).Select(i => animal.GetChild(i).GetComponent<tk2dSprite>().color.ToString()).ToArray();
	}

	[Fact]
	public void PaintingOpensItsBackgroundAndAnimalAndBrushOrFillPrefillsOrClearsIt()
	{
		Player.Instance.paintingIndex = 5;
		Open("Painting");
		// Painting index 5 shows the background named 6_insects, so the index and the number in
		// the name differ by one.
		Assert.Equal("6_insects", Sprite("Background"));
		Transform root = Find("AnimalRoot").transform;
		Assert.Equal(1, root.childCount);
		Assert.Same(Find("Shadow").GetComponent<tk2dSprite>(), root.GetChild(0).GetComponent<PaintedObject>().shadowSprite);
		// Fill and Color04 are the selections a fresh scene starts with.
		Assert.Equal(new[] { "Fill" }, Highlighted(Tools));
		Assert.Equal(new[] { "Color04" }, Highlighted(Colours));

		Play.Tap("Brush");
		Assert.Equal(new[] { "Brush" }, Highlighted(Tools));
		Assert.Equal(ItemType.kItem_Brush, Player.Instance.CurrItemType);
		// Switching to Brush prefills the three parts with their own colours; switching back to
		// Fill whitens them all again.
		Assert.Equal(new[] { "#3B6FD8", "#2AB7A9", "#7A8FA6" }, PartColours());

		Play.Tap("Fill");
		Assert.Equal(new[] { "Fill" }, Highlighted(Tools));
		Assert.Equal(ItemType.kItem_Fill, Player.Instance.CurrItemType);
		Assert.Equal(new[] { "#FFFFFF", "#FFFFFF", "#FFFFFF" }, PartColours());
	}

	[Fact]
	public void EraserPicksTheMagicColourAndBrushOrFillGoesBackToWhite()
	{
		Open("Painting");
		Play.Tap("Color01");
		Assert.Equal((int) BrushColor.kColor_Pink, Player.Instance.BrushColorIndex);
		Play.Tap("Eraser");
		Assert.Equal(new[] { "Eraser" }, Highlighted(Colours));
		Assert.Equal((int) BrushColor.kColor_Magic, Player.Instance.BrushColorIndex);
		Play.Tap("Brush");
		// A tool change after the eraser drops the magic colour and returns to white, which is the
		// Color04 button.
		Assert.Equal(new[] { "Color04" }, Highlighted(Colours));
		Assert.Equal((int) BrushColor.kColor_White, Player.Instance.BrushColorIndex);
		Play.Tap("Color12");
		Play.Tap("Fill");
		// After Color12, choosing Fill keeps that colour (Irish), so a tool change resets only the
		// eraser's magic colour.
		Assert.Equal((int) BrushColor.kColor_Irish, Player.Instance.BrushColorIndex);
	}

	[Fact]
	public void MagicCyclesHelpShowsTheFullPictureAndBackResetsToolAndColour()
	{
		Player.Instance.CurrMagicType = MagicType.kMagic_Flowers;
		Open("Painting");
		// Each tap moves the magic type one step, from flowers to stars to hearts, and the button
		// sprite follows.
		Assert.Equal("bt_magic_flower", Sprite("Magic"));
		Play.Tap("Magic");
		Assert.Equal("bt_magic_star", Sprite("Magic"));
		Play.Tap("Magic");
		Assert.Equal(MagicType.kMagic_Hearts, Player.Instance.CurrMagicType);
		Assert.Equal("bt_magic_heart", Sprite("Magic"));

		Play.Tap("Help");
		Assert.True(Active("FullPicture") && Active("Blocker"));
		Play.Wait(2f);
		// The full picture and the blocker both disappear within two seconds.
		Assert.False(Active("FullPicture") || Active("Blocker"));

		Play.Tap("Brush");
		Play.Tap("Color02");
		Play.Tap("Back");
		// Back resets the tool to Fill and the colour to white before it leaves through the
		// Loader.
		Assert.Equal(ItemType.kItem_Fill, Player.Instance.CurrItemType);
		Assert.Equal((int) BrushColor.kColor_White, Player.Instance.BrushColorIndex);
		Assert.Equal("MainMenu", Player.Instance.levelToLoadName);
		Assert.Equal("Loader", Engine.loadedLevelName);
	}

	[Fact]
	public void GallerySavesTheCroppedPictureAndCountsOnlyASavedOne()
	{
		Open("Painting");
		string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
		// A plain file at the gallery path keeps the folder from being created, so the first save
		// lands in the data folder itself and is not counted.
		File.WriteAllText(gallery, "a file where the gallery folder goes");
		Play.Tap("Gallery");
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "FirstColoringBook_0.png"));
		// A PNG stores width and height as big-endian integers at bytes 16 to 23, so the saved
		// crop is 100 by 100 pixels.
		Assert.Equal(new byte[] { 0, 0, 0, 100, 0, 0, 0, 100 }, png.Skip(16).Take(8));
		Assert.Equal(0, PlayerPrefs.GetInt("ColoredAnimalIndex"));

		File.Delete(gallery);
		Play.Tap("Gallery");
		Assert.True(File.Exists(Path.Combine(gallery, "FirstColoringBook_0.png")));
		// Only a save into the gallery folder increments ColoredAnimalIndex, which also numbers
		// the next file: _0, then _1.
		Assert.Equal(1, PlayerPrefs.GetInt("ColoredAnimalIndex"));
		Play.Tap("Gallery");
		Assert.True(File.Exists(Path.Combine(gallery, "FirstColoringBook_1.png")));
		Assert.True(Active("Tape", 1) && Active("Tape", 2));
	}

	[Fact]
	public void MagicEffectPlaysTheCurrentTypesTexturesAtTheBaseLayersDepthForASecond()
	{
		Player.Instance.CurrMagicType = MagicType.kMagic_Hearts;
		Open("Painting");
		Renderer layer = Find("Background").GetComponent<Renderer>();
		// Layer 3 and order 7 are arbitrary marks that show whether the particles copy the
		// background's sorting.
		layer.sortingLayerID = 3;
		layer.sortingOrder = 7;
		MagicEffect effect = Find("MagicEffect").GetComponent<MagicEffect>();
		effect.Animate();
		ParticleSystem[] particles = Enumerable.Range(0, 3).Select(i => effect.transform.GetChild(i).GetComponent<ParticleSystem>()).ToArray();
		Assert.Equal(new[] { "hearts_0", "hearts_1", "hearts_2" }, particles.Select(p => p.renderer.material.mainTexture.name));
		Assert.All(particles, p => Assert.True(p.isPlaying && p.gameObject.activeSelf && p.renderer.sortingLayerID == 3 && p.renderer.sortingOrder == 7));
		Assert.Equal(new[] { "MagicEffect1" }, AudioController.playing);
		Assert.True(effect.isAnimating);
		// The extra 0.02 seconds lets the one second effect end with a frame to spare.
		Play.Wait(1.02f);
		Assert.False(effect.isAnimating);
		Assert.All(particles, p => Assert.False(p.isPlaying));
	}

	[Fact]
	public void NoFillZoneBlocksOnlyTheFillToolWhilePressed()
	{
		Open("Painting");
		tk2dUIItem zone = Find("NotFiller").GetComponent<tk2dUIItem>();
		NotFiller notFiller = zone.GetComponent<NotFiller>();
		zone.Press();
		// With Fill selected, holding the zone blocks filling until it is released; with Brush
		// selected, pressing it blocks nothing.
		Assert.False(notFiller.shouldAllow);
		zone.Release();
		Assert.True(notFiller.shouldAllow);
		Play.Tap("Brush");
		zone.Press();
		Assert.True(notFiller.shouldAllow);
	}

	[Fact]
	public void HareSleepsPastTheTimerAndWakesOnlyPastTheGate()
	{
		Player.Instance.MaxIdleTime = 0f;
		Open("Painting");
		AudioController.PlayMusic("Theme");
		// A MaxIdleTime of 0 turns sleep off, so two idle seconds pass without the hare.
		Play.Wait(2f);
		Assert.False(Player.Instance.isSleeping);

		Player.Instance.MaxIdleTime = 1f / 3600f;
		// The player has already been idle for two seconds, so a tiny positive limit puts the hare
		// to sleep within 0.1 seconds.
		Play.Wait(0.1f);
		Assert.True(Player.Instance.isSleeping && Active("Hare"));
		Assert.True(AudioController.GetCurrentMusic().isPaused);
		Play.Wait(2.5f);
		// By 2.5 seconds the yawn and the snore are both playing and the hare's eyes show the
		// second sprite.
		Assert.Equal(new[] { "Yawn", "Snore" }, AudioController.playing);
		Assert.Equal("hare_eyes_1", Sprite("HareEyes"));
		// The Z letters cycle, so Z 2 only has to appear within ten frames rather than on a fixed
		// one.
		Assert.Contains(Enumerable.Range(0, 10), i => { Engine.Step(Play.FrameTime); return Active("Z", 2); });

		Play.Tap("Background");
		Answer(false);
		// A wrong gate answer leaves the hare asleep; only a right answer wakes it.
		Assert.True(Player.Instance.isSleeping && Active("Hare"));
		Play.Tap("Background");
		Answer(true);
		Assert.False(Player.Instance.isSleeping || Active("Hare") || Active("Z", 1) || Active("Z", 2) || Active("Z", 3));
		Assert.Equal("hare_eyes_0", Sprite("HareEyes"));
		Assert.False(AudioController.GetCurrentMusic().isPaused);
		// After waking, the snore has stopped and the music is no longer paused.
		Assert.Equal(new[] { "Yawn" }, AudioController.playing);
		Play.Wait(1f);
		// A second later no Z letter has come back.
		Assert.DoesNotContain(Enumerable.Range(1, 3), i => Find("Z", i).activeSelf);
	}

	[Fact]
	public void IdleAnimalsComeInTurnWithTheMusicPausedAndNoneWhileTheHareSleeps()
	{
		Player.Instance.MaxIdleTime = 0f;
		Open("Painting");
		AudioController.PlayMusic("Theme");
		// The tap at 29 seconds resets the idle clock, so the butterfly comes between 29 and 30.5
		// seconds after the tap rather than 30 seconds after the scene opens.
		Play.Wait(29f);
		Play.Tap("Background");
		Play.Wait(29f);
		Assert.False(Active("butterfly"));
		Play.Wait(1.5f);
		Assert.True(Active("butterfly") && Active("IdleShadow"));
		Assert.True(AudioController.GetCurrentMusic().isPaused);
		Assert.Equal(new[] { "Butterfly" }, AudioController.playing);
		Play.Wait(1f);
		// A second into the visit the FallingDown particles are playing.
		Assert.True(Find("FallingDown").transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
		Play.Wait(3f);
		// Four seconds later the butterfly and its shadow are gone and the music plays again.
		Assert.False(Active("butterfly") || Active("IdleShadow") || AudioController.GetCurrentMusic().isPaused);

		Play.Wait(30.5f);
		Assert.True(Active("penguin"));
		Play.Wait(5f);
		Player.Instance.isSleeping = true;
		// While the hare sleeps the parrot is held back even though its turn is due; it appears on
		// the first frame after waking.
		Play.Wait(35f);
		Assert.False(Active("parrot"));
		Player.Instance.isSleeping = false;
		Engine.Step(Play.FrameTime);
		Assert.True(Active("parrot"));
	}
}
