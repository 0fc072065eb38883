/*
 * Runs campaign levels through start, play and end, then fixes the rules under them: sim
 * numbering, cat counts, the countdown timer, win, lose and star thresholds, saved progress,
 * retries, the next level and pause. Play builds a level of idle sims spaced 200 apart from x
 * -300, with one cat and the level GUI, then steps one frame so the level's start-up has run.
 * Music, Win and Lose look up the scene objects each time through GameManager.Instance, so they
 * follow whichever level was loaded last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	static AudioSource Music { get { return GameObject.Find("GUICameraCampaign").GetComponent<AudioSource>(); } }
	static WinPanelController Win { get { return GameManager.Instance.SetupPrefabs.WinPanel; } }
	static LosePanelController Lose { get { return GameManager.Instance.SetupPrefabs.LosePanel; } }

	/// <summary>A level of that many idle sims with one cat in the machine, after its first frame.</summary>
	static GameManager Play(int sims, int bronze = 1, int silver = 2, int gold = 3, string name = "0_5_level")
	{
		var gm = Scene.Level(name, bronze, silver, gold, cats: 1);
		for (int i = 0; i < sims; i++) Scene.Sim(-300 + 200 * i);
		Scene.LevelGui();
		Host.Step();
		return gm;
	}

	[Fact]
	public void LevelInitNumbersSimsCountsCatsStartsTimersAndMusicAndReadsTheSceneName()
	{
		// Thresholds 1, 2 and 9 with two cats; the extra object tagged Cat brings the cat count to
		// 3.
		var gm = Scene.Level("0_5_level", 1, 2, 9, cats: 2);
		Scene.Sim(-300); Scene.Sim(0); Scene.Sim(300);
		Scene.Make("cat").tag = "Cat";
		var hole = Scene.Crack(Crack.TCrack.HOLE_CRACK);
		Scene.Crack(Crack.TCrack.TRAPDOOR_CRACK);
		Host.Step();

		// Sims are named and numbered 0, 1 and 2 in the order they were made.
		Assert.Equal(new[] { "Sim_0", "Sim_1", "Sim_2" }, gm.ListSims.ConvertAll(s => s.name));
		Assert.Equal(2, gm.ListSims[2].Stats.IDSim);
		Assert.Equal(3, gm.SettingCats.CurrentTotalCat);
		Assert.True(gm.GameStats.StartTimer);
		// The clock starts at 2 minutes 30 seconds.
		Assert.Equal((2, 30), (gm.GameStats.MinutesLeft, gm.GameStats.SecondsLeft));
		Assert.True(Music.isPlaying);
		Assert.Same(gm.SetupInitLevel.MusicLevel, Music.clip);
		Assert.Equal("pausePanel", gm.SetupPrefabs.PausePanel.name);
		Assert.NotNull(gm.SetupPrefabs.WinPanel);
		Assert.Equal(195, gm.SetupPrefabs.GreenFloor.GetComponent<tk2dSlicedSprite>().dimensions.y);
		// The scene name 0_5_level gives world 0, level 5 and the next level 0_6_level.
		Assert.Equal((0, 5, "0_6_level"), (gm.SetupInitLevel.NumberWorld, gm.SetupInitLevel.NumberLevel, gm.SetupInitLevel.NameNextLevel));
		// The gold threshold of 9 is cut down to the 3 sims the level has.
		Assert.Equal(3, gm.SetupInitLevel.NumberGoldInfected);
		// Only the hole crack is listed in the level's cracks; the trapdoor is left out.
		Assert.Equal(new[] { hole }, gm.ListCracks);
		Assert.False(gm.SetupInitLevel.helpMode);
	}

	[Fact]
	public void LevelTimerCountsDownTurnsRedAtTenSecondsAndTimesOutOnTheLosePanel()
	{
		var gm = Scene.Level(cats: 1);
		Scene.Sim(0);
		// A 12-second level: the clock reads 0:11 after 1 s, reads 0:10 and turns red after 2 s,
		// and the lose panel with the time-out text opens between 11.9 and 12.1 s.
		gm.GameStats.TimeLevel = 12;
		gm.LoseLevelSound = new AudioClip();
		var timer = Scene.Add<TimerController>("timer");
		timer.timerLable = Scene.Add<tk2dTextMesh>("label");
		Host.Run(1);
		Assert.Equal("0:11", timer.timerLable.text);
		Assert.Equal(Color.white, timer.timerLable.color);
		Host.Run(1);
		Assert.Equal("0:10", timer.timerLable.text);
		Assert.Equal(Color.red, timer.timerLable.color);
		Host.Run(9.9f);
		Assert.False(Lose.panel.activeSelf);
		Host.Run(0.2f);
		Assert.True(gm.GameStats.EndLevel);
		Assert.True(Lose.panel.activeSelf);
		Assert.True(Lose.timeOutText.activeSelf);
		Assert.False(Lose.loseText.activeSelf);
		// Timing out plays the lose sound as a one-shot and stops the music.
		Assert.Same(gm.LoseLevelSound, Music.lastOneShot);
		Assert.False(Music.isPlaying);
	}

	[Fact]
	public void InfectedCountWinsAtBronzeEndsAtGoldAndMovesTheBars()
	{
		var gm = Scene.Level("0_5_level", 1, 2, 3, cats: 1);
		for (int i = 0; i < 4; i++) Scene.Sim(-300 + 200 * i);
		var bar = Scene.Add<InfectedBarController2>("InfectedBar");
		bar.infectedBar = Scene.Add<tk2dClippedSprite>("bar", bar.transform);
		bar.infectedBarDeadSims = Scene.Add<tk2dClippedSprite>("deadBar", bar.transform);
		bar.infectedText = Scene.Add<tk2dTextMesh>("infected", bar.transform);
		bar.coinText = Scene.Add<tk2dTextMesh>("coins", bar.transform);
		bar.bubblePrefab = Host.Prefab("bubble");
		bar.bubblePrefab.AddComponent<tk2dSpriteAnimator>();
		bar.bubblePrefab.AddComponent<Bubble>();
		var starbar = Scene.Add<Starbar>("Starbar");
		starbar.starBar = Scene.Make("stars", null, typeof(SkeletonAnimation));
		var stars = starbar.starBar.GetComponent<SkeletonAnimation>();
		Host.Step();

		// With 1 of 4 sims infected, bronze (1) is reached, so the level counts as won but goes
		// on. The infected and dead bars' clip rects move to x -2/3 and -1/3.
		gm.NumberInfected = 1;
		gm.TotalNumberInfected = 2;
		Host.Run(2);
		Assert.True(gm.GameStats.WinLevel);
		Assert.False(gm.GameStats.EndLevel);
		Assert.Equal("1", bar.infectedText.text);
		Assert.Equal(-2 / 3f, bar.infectedBar.ClipRect.x, 3);
		Assert.Equal(-1 / 3f, bar.infectedBarDeadSims.ClipRect.x, 3);
		// The star bar plays an animation named for each change: bronze, then silver, then
		// silverToNone when the count falls to 0 (which also drops the win), then noneToGold when
		// 3 reaches gold.
		Assert.Equal("bronzeAnim", stars.animationName);
		gm.NumberInfected = 2;
		Host.Step();
		Assert.Equal("silverAnim", stars.animationName);
		gm.NumberInfected = 0;
		Host.Step();
		Assert.Equal("silverToNoneAnim", stars.animationName);
		Assert.False(gm.GameStats.WinLevel);
		gm.NumberInfected = 3;
		// Reaching gold ends the level and opens the win panel during the assignment itself,
		// before any frame runs.
		Assert.True(gm.GameStats.EndLevel);
		Assert.True(Win.panel.activeSelf);
		Host.Step();
		Assert.Equal("noneToGoldAnim", stars.animationName);
	}

	[Fact]
	public void WinPanelGivesStarsSavesCoinsStarsAndTheWinAndCountsUp()
	{
		var gm = Scene.Level("0_5_level", 1, 2, 3, cats: 2);
		for (int i = 0; i < 3; i++) Scene.Sim(-300 + 200 * i);
		// One cat taken against a gold cap of one, with all three sims infected, earns gold.
		gm.SettingCats.MaxCatsGoldenStar = 1;
		gm.WinLevelSound = new AudioClip();
		Host.Step();
		gm.SettingCats.TakeCat();
		gm.GameStats.LevelCoins = 2;
		gm.NumberInfected = 3;

		Assert.True(Win.goldeStars.activeSelf);
		Assert.False(Win.silverStars.activeSelf || Win.bronzeStars.activeSelf);
		Assert.Equal(2, PlayerPrefsManager.GetTotalCoins());
		Assert.Equal(3, PlayerPrefsManager.GetLevel(0, 5).Stars);
		Assert.True(PlayerPrefsManager.IsLevelWon("0_5_level"));
		Assert.Same(gm.WinLevelSound, Music.lastOneShot);
		Assert.False(Music.isPlaying);
		Host.Run(1);
		// Over the next second the win panel counts its numbers up to 3 zombies of 3 and 2 coins.
		Assert.Equal(("3", "3", "2"), (Win.zombies.text, Win.maxZombies.text, Win.coins.text));
	}

	[Fact]
	public void NextLevelLoadsTheNextSceneAndResetsTheTries()
	{
		var gm = Play(1);
		// The stored tries are set so the test can see the next-level button clear them.
		PlayerPrefs.SetInt("tries", 2);
		gm.NumberInfected = 1;
		Host.Step();
		Object.FindObjectOfType<NextLevel>().SendMessage("OnClick");
		Host.Step();
		Assert.Equal("0_6_level", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefsManager.GetTries());
	}

	[Fact]
	public void RetryCountsTriesReloadsTheLevelAndTheThirdLoadIsInHelpMode()
	{
		Play(1);
		// Each reload builds a fresh one-cat level with a single sim.
		Host.sceneLoader = name => { Scene.LevelObjects(cats: 1); Scene.Sim(0); Scene.LevelGui(); };
		var loads = new List<GameManager> { GameManager.Instance };
		for (int i = 0; i < 2; i++)
		{
			Object.FindObjectOfType<RetryButton>().SendMessage("OnClick");
			Host.Run(0.4f);
			// Season tries go up right after the click. The level's own tries go up by 0.6 s, when
			// the level has been reloaded.
			Assert.Equal((i + 1, i), (PlayerPrefsManager.GetSeasonTries(), PlayerPrefsManager.GetTries()));
			Host.Run(0.2f);
			Assert.Equal(i + 1, PlayerPrefsManager.GetTries());
			Assert.Equal("0_5_level", Application.loadedLevelName);
			Host.Step();
			loads.Add(GameManager.Instance);
		}
		Assert.Equal(3, loads.Distinct().Count());
		// The third load of the same level, after two retries, is the one in help mode.
		Assert.Equal(new[] { false, false, true }, loads.ConvertAll(gm => gm.SetupInitLevel.helpMode));
	}

	[Fact]
	public void PauseButtonPanelsEscapeAndPKeyToggleThePause()
	{
		var gm = Play(1);
		Host.Run(1);
		var pause = Object.FindObjectOfType<PauseBotton>();
		pause.SendMessage("OnClick");
		Host.Step();
		Assert.Equal((true, 0f), (gm.PauseGame, Time.timeScale));
		Assert.True(gm.SetupPrefabs.PausePanel.activeSelf && GameObject.Find("skinPanel").activeSelf);
		pause.SendMessage("OnClick");
		Host.Step();
		Assert.Equal((false, 1f), (gm.PauseGame, Time.timeScale));
		Assert.False(gm.SetupPrefabs.PausePanel.activeSelf);
		// P pauses too, and Escape while paused leaves for level select with time restored to 1.
		Host.KeyDown(KeyCode.P);
		Host.Step();
		Assert.True(gm.PauseGame);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.Equal(("SelectLevel", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	// The rules the jobs rest on.

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void NoCatsTimerEndsTheLevelOnlyWhileNothingIsInfected(int infected, bool timesOut)
	{
		// Bronze 2 with two sims, and the only cat taken: the 1-second no-cats timer loses the
		// level only when nothing is infected.
		var gm = Play(2, bronze: 2);
		gm.GameStats.TimeOutNoCats = 1;
		gm.SettingCats.TakeCat();
		gm.NumberInfected = infected;
		Host.Run(1.1f);
		Assert.Equal(timesOut, gm.GameStats.EndLevel);
		Assert.Equal(timesOut, Lose.panel.activeSelf && Lose.timeOutText.activeSelf);
	}

	[Fact]
	public void LevelIsLostOnceEveryCatIsDeadWithNothingInfected()
	{
		var gm = Play(1);
		// One call is enough, as the level has a single cat; the lose panel then opens with the
		// plain lose text within 0.9 s.
		gm.SettingCats.SetDeathCats();
		Host.Run(0.9f);
		Assert.True(Lose.panel.activeSelf);
		Assert.True(Lose.loseText.activeSelf);
	}

	[Theory]
	[InlineData(0, 1, 1, false, false)]
	[InlineData(0, 2, 2, true, false)]
	[InlineData(0, -1, 0, false, false)]
	[InlineData(2, 2, 2, true, true)]
	public void InfectedCountWinsFromBronzeAndEndsWhenEverySimIsInfectedOrDead(int dead, int infected, int count, bool won, bool ended)
	{
		var gm = Play(4, 2, 3, 4);
		gm.NumberDeathZombies = dead;
		gm.NumberInfected = infected;
		Assert.Equal((count, won, ended), (gm.NumberInfected, gm.GameStats.WinLevel, gm.GameStats.EndLevel));
	}

	[Theory]
	[InlineData(1, 2, 2, false)]
	[InlineData(2, 2, 2, true)]
	[InlineData(1, -1, 0, false)]
	public void DeadZombiesLoseTheLevelWhenTooFewSimsAreLeftForBronze(int bronze, int dead, int count, bool lost)
	{
		var gm = Play(3, bronze, 3, 3);
		gm.NumberDeathZombies = dead;
		Assert.Equal((count, lost, lost), (gm.NumberDeathZombies, gm.GameStats.EndLevel, Lose.panel.activeSelf));
	}

	[Theory]
	[InlineData(1, 2, 3, 1, 1)]
	[InlineData(1, 1, 3, 1, 2)]
	[InlineData(1, 2, 2, 2, 3)]
	public void EndPanelStarsFollowTheThresholdsAndEqualOnesGiveTheHigherStar(int bronze, int silver, int gold, int infected, int stars)
	{
		var gm = Play(3, bronze, silver, gold);
		gm.NumberDeathZombies = 3 - infected;
		gm.NumberInfected = infected;
		Assert.Equal(stars, PlayerPrefsManager.GetLevel(0, 5).Stars);
		Assert.Equal(new[] { stars == 1, stars == 2, stars == 3 }, new[] { Win.bronzeStars.activeSelf, Win.silverStars.activeSelf, Win.goldeStars.activeSelf });
	}

	[Theory]
	[InlineData("0_20_level", "1_0_level", true)]
	[InlineData("2_20_level", "", false)]
	public void NextLevelCrossesIntoTheNextWorldAndIsHiddenAfterTheLast(string level, string next, bool shown)
	{
		var gm = Play(1, name: level);
		gm.NumberInfected = 1;
		Host.Step();
		Assert.Equal(next, gm.SetupInitLevel.NameNextLevel);
		Assert.Equal(shown, Object.FindObjectOfType<NextLevel>() != null);
	}

	[Fact]
	public void EscapeTogglesThePauseUntilTheLevelEndsThenLeavesForLevelSelect()
	{
		var gm = Play(1);
		Host.Run(1);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.True(gm.PauseGame);
		var pause = Object.FindObjectOfType<PauseBotton>();
		pause.SendMessage("OnClick");
		// The level ends while paused. The second click then unpauses and hides the pause button,
		// and after that Escape leaves for level select instead of pausing.
		gm.NumberDeathZombies = 1;
		pause.SendMessage("OnClick");
		Host.Step();
		Assert.False(gm.PauseGame);
		Assert.False(pause.gameObject.activeSelf);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0, 3, true)]
	[InlineData(2, 2, true)]
	[InlineData(2, 3, false)]
	public void GoldNeedsNoMoreCatsThanTheCap(int cap, int used, bool gold)
	{
		var cats = new GameManager.Cats { MaxCatsGoldenStar = cap };
		cats.CatCampaingLevel[0] = GameManager.Cats.TypeCat.BASE_CAT;
		cats.CatCampaingLevel[1] = GameManager.Cats.TypeCat.LOVE_CAT;
		cats.InitCats(new List<Transform> { Scene.Make("cat").transform });
		for (int i = 0; i < used; i++) cats.TakeCat();
		Assert.Equal(gold, cats.IsUsedMinCats());
	}

	[Fact]
	public void CatCountsStopAtZeroAndDeathsAtTheCatsInTheLevel()
	{
		// One cat slot plus one floor cat makes two cats in the level: two takes stop the count at
		// 0 rather than -1, and three deaths count only 2, the point where CheckDeathCats turns
		// true.
		var cats = new GameManager.Cats();
		cats.CatCampaingLevel[0] = GameManager.Cats.TypeCat.BASE_CAT;
		var onFloor = Scene.Make("cat").transform;
		cats.InitCats(new List<Transform> { onFloor });
		cats.RemoveCatFloor(onFloor);
		Assert.Empty(cats.ListCatsFloor);
		cats.TakeCat();
		cats.TakeCat();
		Assert.Equal(0, cats.CurrentTotalCat);
		cats.SetDeathCats();
		Assert.False(cats.CheckDeathCats());
		cats.SetDeathCats();
		cats.SetDeathCats();
		Assert.Equal(2, cats.NumberDeathCats);
		Assert.True(cats.CheckDeathCats());
	}

	[Fact]
	public void ConvertTimeGivesWholeHoursTotalMinutesAndSecondsOfTheMinute()
	{
		var stats = new GameManager.GameManagerStats { UpdateTimer = 3725.5f };
		stats.ConvertTime();
		// 3725.5 s is 1 hour, 2 minutes and 5.5 seconds: the hours are whole hours (1), the
		// minutes are total minutes (62), and the seconds are whole seconds within the minute (5).
		Assert.Equal((1, 62, 5), (stats.HoursLeft, stats.MinutesLeft, stats.SecondsLeft));
	}
}
