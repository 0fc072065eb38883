/*
 * Drives the world and level selection screens through the test host. Each test builds a scene
 * with a Scene helper and seeds PlayerPrefs or PlayerPrefsManager records before the first
 * Host.Step, so the screens see that progress when they first update. It then sends the same
 * messages the UI buttons would, waits with Host.Run where presses need spacing, and checks frame
 * positions, sprites, active objects and the loaded scene. The theories vary won levels and stored
 * stars to pin down which level buttons open and which star badges show.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests
{
	/// <summary>
	/// Collects every frame's positionScreen so a whole carousel state compares in one assert, e.g.
	/// { 3, 4, 5 } at the start.
	/// </summary>
	static int[] Positions(SelectLevelFrameController select) { return select.frames.Select(f => f.positionScreen).ToArray(); }

	[Fact]
	public void WorldArrowsSlideTheFramesAndOnlyAnOpenMiddleWorldCanBeChosen()
	{
		var select = Scene.WorldSelect();
		PlayerPrefs.SetInt("TotalStars", 25);
		Host.Step();
		// With 25 stars the frames start at 3, 4, 5: the first plays animationFrame03, the second
		// is open with its lock hidden, and the third is locked and shows the 25 stars.
		Assert.Equal(new[] { 3, 4, 5 }, Positions(select));
		Assert.Equal("animationFrame03", select.frames[0].animation.playing);
		Assert.False(select.frames[1].isLock || select.frames[1].lockContainter.activeSelf);
		Assert.True(select.frames[2].isLock);
		Assert.Equal("25", select.frames[2].currentStarsText.text);
		Assert.Equal("25", GameObject.Find("totalStars/text").GetComponent<tk2dTextMesh>().text);
		Assert.True(select.selectWorldCollider.enabled);

		// Right and Left sent in the same frame leave the positions at 3, 4, 5. Every later press
		// waits 0.3 seconds first so each one is taken.
		Host.Run(0.3f);
		select.SendMessage("OnClickRight");
		select.SendMessage("OnClickLeft");
		Assert.Equal(new[] { 3, 4, 5 }, Positions(select));
		Host.Run(0.3f);
		select.SendMessage("OnClickLeft");
		// One Left lowers every position by one, and the first frame's animationFrame03 is set to
		// speed -1, so it plays backwards.
		Assert.Equal(new[] { 2, 3, 4 }, Positions(select));
		Assert.Equal(-1f, select.frames[0].animation["animationFrame03"].speed);
		Assert.True(select.selectWorldCollider.enabled);
		Host.Run(0.3f);
		select.SendMessage("OnClickLeft");
		// At 1, 2, 3 the world selection collider is off. A further Left is refused because the
		// positions stay 1, 2, 3.
		Assert.Equal(new[] { 1, 2, 3 }, Positions(select));
		Assert.False(select.selectWorldCollider.enabled);
		Host.Run(0.3f);
		select.SendMessage("OnClickLeft");
		Assert.Equal(new[] { 1, 2, 3 }, Positions(select));
		Host.Run(0.3f);
		// Right from the left end returns to 2, 3, 4, and the collider is enabled again.
		select.SendMessage("OnClickRight");
		Assert.Equal(new[] { 2, 3, 4 }, Positions(select));
		Assert.True(select.selectWorldCollider.enabled);
	}

	[Fact]
	public void ChosenWorldOpensItsLevelsInOrderAndAnOpenButtonLoadsItsLevel()
	{
		var select = Scene.WorldSelect();
		// Levels 0 and 1 of world 1 are won with 3 and 1 stars stored, next to 20 total stars.
		PlayerPrefs.SetInt("TotalStars", 20);
		PlayerPrefsManager.AddWinLevel("1_0_level");
		PlayerPrefsManager.AddWinLevel("1_1_level");
		PlayerPrefsManager.SetLevel(1, 0, 3);
		PlayerPrefsManager.SetLevel(1, 1, 1);
		// After the 0.3 second wait, one Left puts world 1 where OnSelectWorld opens it, as the
		// stored LastWorldSelect of 1 shows later.
		Host.Run(0.3f);
		select.SendMessage("OnClickLeft");
		select.SendMessage("OnSelectWorld");
		var buttons = select.levelButtons;
		Assert.Equal("levelSelection", select.buttonsGroup.animation.playing);
		// Three buttons are open: the two won levels and the next one (index 2). Index 3 is
		// locked. Gold stars on the 3-star level and a bronze star on the 1-star level match the
		// stored counts.
		Assert.Equal(3, buttons.Count(b => b.spriteChild.spriteName == "selectLevel_level"));
		Assert.Equal("selectLevel_lockedLevel", buttons[3].spriteChild.spriteName);
		Assert.True(buttons[0].goldStars.activeSelf && buttons[1].bronceStar.activeSelf);
		// Half a second on, the first button's stars play starsLevel.
		Host.Run(0.5f);
		Assert.Equal("starsLevel", buttons[0].levelStars.animation.playing);

		// A click on the locked sixth button loads nothing, so SelectLevel stays loaded after a
		// frame. The open third button shows its loading screen and writes LastWorldSelect at
		// once, and 1_2_level loads on the next frame.
		buttons[5].SendMessage("OnSelectLevelClick");
		Host.Step();
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		buttons[2].SendMessage("OnSelectLevelClick");
		Assert.True(buttons[2].loadingScreen.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("LastWorldSelect"));
		Host.Step();
		Assert.Equal("1_2_level", Application.loadedLevelName);
	}

	[Fact]
	public void LevelArrowsPageTheThreeGroupsAndHideAtEitherEnd()
	{
		var manage = Scene.LevelPages();
		Host.Step();
		// The pages start on Pre-Apocalypse with the back arrow hidden. Each arrow OnClick moves
		// one group and shows only that group's levels, and the next arrow hides on Post
		// Apocalypse, the last group.
		Assert.Equal("Level Select Pre-Apocalypse", manage.Title.text);
		Assert.False(manage.ButtonBackLevels.activeSelf);
		manage.ButtonNextLevels.SendMessage("OnClick");
		Assert.Equal("Level Select Apocalypse", manage.Title.text);
		Assert.True(manage.ApocalypseLevels.activeSelf && manage.ButtonBackLevels.activeSelf && manage.ButtonNextLevels.activeSelf);
		Assert.False(manage.PreApocalypseLevels.activeSelf || manage.PostApocalypseLevels.activeSelf);
		manage.ButtonNextLevels.SendMessage("OnClick");
		Assert.Equal("Level Select Post Apocalypse", manage.Title.text);
		Assert.False(manage.ButtonNextLevels.activeSelf);
		// Two back presses from the last group return to Pre-Apocalypse, where the back arrow
		// hides again.
		manage.ButtonBackLevels.SendMessage("OnClick");
		manage.ButtonBackLevels.SendMessage("OnClick");
		Assert.True(manage.PreApocalypseLevels.activeSelf);
		Assert.False(manage.ButtonBackLevels.activeSelf);
	}

	[Fact]
	public void SeasonButtonCountsATryResetsTheTriesAndLoadsItsLevel()
	{
		Scene.Clean("MainMenu");
		// Three tries are stored beforehand. The click sets season tries to 1 and tries to 0.
		PlayerPrefs.SetInt("tries", 3);
		var button = Scene.Add<SelectWorldButton>("seasonButton");
		button.NameLevel = "0_0_level";
		button.loadingScreen = Scene.Make("loadingScreen", null, typeof(LoadingScreen));
		button.loadingScreen.SetActive(false);
		Host.Step();
		// The message name here is lower-case onSelectWorldClick. The loading screen shows at
		// once, and the level loads one frame later.
		button.SendMessage("onSelectWorldClick");
		Assert.Equal((1, 0), (PlayerPrefsManager.GetSeasonTries(), PlayerPrefsManager.GetTries()));
		Assert.True(button.loadingScreen.activeSelf);
		Host.Step();
		Assert.Equal("0_0_level", Application.loadedLevelName);

		PlayerPrefs.SetInt("tries", 2);
		// TriesReseter zeroes a stored count of 2 once a step has run it.
		Scene.Add<TriesReseter>("triesReseter");
		Host.Step();
		Assert.Equal(0, PlayerPrefsManager.GetTries());
	}

	[Theory]
	[InlineData("", 1)]
	[InlineData("0 1 2", 4)]
	[InlineData("0 1 2 4", 4)]
	[InlineData("0 1 2 3 4 5 6 7 8 9 10 11 12", 14)]
	[InlineData("13", 15)]
	public void ButtonsOpenUpToTheFirstLevelNotWonAndAllOnceLevel13IsWon(string won, int open)
	{
		var select = Scene.WorldSelect();
		// Each number becomes a win record in world 0; e.g. "0 1 2" adds 0_0_level, 0_1_level and
		// 0_2_level. With nothing won only level 0 opens. Won levels 0, 1, 2 open 4, and a gap (4
		// won without 3) opens no more. Winning 0 to 12 opens 14, and winning 13 alone opens 15.
		foreach (var level in won.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			PlayerPrefsManager.AddWinLevel("0_" + level + "_level");
		Host.Step();
		select.SendMessage("OnSelectWorld");
		// TakeWhile counts only the unbroken run of open buttons from the first. The second count
		// checks that star displays appear on exactly as many buttons.
		Assert.Equal(open, select.levelButtons.TakeWhile(b => b.spriteChild.spriteName == "selectLevel_level").Count());
		Assert.Equal(open, select.levelButtons.Count(b => b.levelStars.activeSelf));
	}

	// -1: a level never stored. Its first visit only writes its record (GetLevel answers -1 and the
	// stars stay as they were), so the stars are read on the second visit.
	[Theory]
	[InlineData(-1, false, false, false)]
	[InlineData(0, false, false, false)]
	[InlineData(1, true, false, false)]
	[InlineData(2, false, true, false)]
	[InlineData(3, false, false, true)]
	public void AButtonShowsItsSavedStars(int stars, bool bronze, bool silver, bool gold)
	{
		var select = Scene.WorldSelect(1);
		// Stars are stored for world 0 level 0 unless the case is -1. Zero stars shows no badge,
		// while 1, 2 and 3 each show only bronze, silver or gold.
		if (stars >= 0) PlayerPrefsManager.SetLevel(0, 0, stars);
		Host.Step();
		select.SendMessage("OnSelectWorld");
		select.SendMessage("OnSelectWorld");
		var button = select.levelButtons[0];
		Assert.Equal((bronze, silver, gold), (button.bronceStar.activeSelf, button.silverStars.activeSelf, button.goldStars.activeSelf));
	}
}
