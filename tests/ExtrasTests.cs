/*
 * Plays levels and menus with tutorial nodes, the pause menu's skin and power-up panels, the
 * Facebook button and the Chartboost ad scripts, and reads the results from PlayerPrefs, static
 * flags and the CBBinding lists. The rule tests check each threshold from both sides: tutorial
 * tries alternate, skins unlock at 20, 40 and 80 stars, the ninja needs 200 coins, and in-game ads
 * follow the season's wins and tries. Host.sceneLoader stands in for level loads by rebuilding the
 * scene objects a loaded level would have.
 */
using System.Linq;
using Chartboost;
using UnityEngine;
using Xunit;
using static TutorialManager.EventNode.TypeEventNode;
using Put = TutorialManager.EventNode.TypePutCatHelper;

// Tutorial, skins, ninja power-up, Facebook and Chartboost: one test for each job, then the rules they rest on.
public class ExtrasTests
{
	[Fact]
	public void TheTutorialWalksItsNodesTheHandShowsADragAndThePutCatMarkersFollowTheMachine()
	{
		var manager = Scene.Level();
		Scene.Sim(300);
		var machine = Scene.CatMachine(manager, 2, Scene.CatPrefab("cat"));
		var floor = GameObject.Find("GreenFloor").AddComponent<GreenFloorHelper>();
		var tip = Scene.Make("tip", null, typeof(TutorialActivation));
		var sign = Scene.Make("sign", null, typeof(Animation));
		sign.SetActive(false);
		var hud = Scene.Make("hud", null, typeof(Animation), typeof(TutorialHide));
		var title = Scene.Make("title", null, typeof(Animation), typeof(TutorialTittle));
		var left = Scene.Make("left");
		left.transform.position = new Vector3(-100, 0, 0);
		var right = Scene.Make("right");
		right.transform.position = new Vector3(200, 0, 0);
		// Eight nodes run in this order: a pause delay, activating the tip, playing the sign's
		// animation, a hand node and then a hand-and-arrow node that each carry a base put-cat
		// marker, and three circles on the right, right and left targets.
		var tutorial = Scene.Tutorial(Scene.Node(DELAY_PAUSE), Scene.Node(ACTIVATION, tip), Scene.Node(ANIMATION, sign),
			Scene.Node(HAND, right, Put.BASE), Scene.Node(HAND_AND_ARROW, left, Put.BASE),
			Scene.Node(CIRCLE_CAT, right), Scene.Node(CIRCLE_ZOMBIE, right), Scene.Node(CIRCLE_SCARY, left));
		Host.Run(1.2f);
		Assert.True(manager.SetupInitLevel.tutorialMode);
		// After 1.2 s the tutorial is on, the green floor is hidden at x -967 with width 1934
		// (twice 967), the tip is active at z 0, and the hud has been moved down to y -10000.
		Assert.Equal((false, -967f, 1934f), (floor.gameObject.activeSelf, floor.transform.position.x, floor.width));
		Assert.Equal((true, 0f, -10000f), (tip.activeSelf, tip.transform.position.z, hud.transform.position.y));
		Host.Run(0.5f);
		Assert.True(sign.activeSelf && sign.animation.isPlaying);

		// The hand node drags a cat from the machine's drag point toward the right target. It is
		// over 100 units right of the point after 1.8 s and back on the point 1.8 s later, with
		// the hand hidden. 0.6 s after that, the hand-and-arrow node shows the pick arrow on the
		// drag point.
		var cat = Scene.DragPointCat(machine);
		Host.Run(1.8f);
		Assert.True(cat.transform.position.x > machine.dragPoint.position.x + 100);
		Host.Run(1.8f);
		Assert.Equal(((Vector2)machine.dragPoint.position, false), ((Vector2)cat.transform.position, tutorial.tutorialHand.gameObject.activeSelf));
		Host.Run(0.6f);
		Assert.True(tutorial.pickCatArrow.gameObject.activeSelf);
		Assert.Equal(machine.dragPoint.position, tutorial.pickCatArrow.transform.position);

		// Seven more seconds are enough for the three circle nodes to run and the tutorial mode to
		// end.
		Host.Run(7f);
		Assert.False(manager.SetupInitLevel.tutorialMode);
		// Resources.FindObjectsOfTypeAll also returns inactive objects. The next asserts need
		// this, because every circle helper is hidden by then.
		var circles = Resources.FindObjectsOfTypeAll(typeof(CircleSim)).Cast<CircleSim>().Where(c => c.name == "circleHelper(Clone)");
		Assert.Equal(new[] { "tutorial_zhead", "tutorial_head", "tutorial_scaryHead" }, circles.Select(c => c.spriteIcon.spriteName));
		Assert.DoesNotContain(circles, c => c.gameObject.activeSelf);
		Assert.Equal((false, false, false), (tip.activeSelf, hud.GetComponent<TutorialHide>().enabled, tutorial.pickCatArrow.gameObject.activeSelf));
		Assert.Equal("tutTutorialTextHide", title.animation.playing);
		// The marker of the first hand node stands 50 above its target at x 200. Each dropped cat
		// moves the marker on to the next hand node's target, 50 above x -100, and once the
		// machine's two cats are used it is gone.
		Assert.Equal(new Vector3(200, 50, 0), GameObject.Find("putBaseCat(Clone)").transform.position);

		Scene.Drop(machine, new Vector3(100, 0, 0));
		Host.Run(0.4f);
		Assert.Equal(new Vector3(-100, 50, 0), GameObject.Find("putBaseCat(Clone)").transform.position);
		// By the time the first cat has been dropped, the floor's sliced sprite is back to full
		// opacity.
		Assert.Equal(1f, floor.GetComponent<tk2dSlicedSprite>().color.a);
		Scene.Drop(machine, new Vector3(100, 0, 0));
		Host.Step();
		Assert.Null(GameObject.Find("putBaseCat(Clone)"));
	}

	[Fact]
	public void TheArrowOfASecondHandAndArrowNodeStaysForItsWholeLifeTime()
	{
		var manager = Scene.Level();
		Scene.Sim(-300);
		Scene.CatMachine(manager, 2, Scene.CatPrefab("cat"));
		var target = Scene.Make("target");
		target.transform.position = new Vector3(200, 0, 0);
		// Two hand-and-arrow nodes, with the arrow's lifeTime set to 1: the first node's arrow
		// appears and then expires, and the second node's arrow appears again and is still shown
		// 0.8 s later, inside its one-second life.
		var tutorial = Scene.Tutorial(Scene.Node(HAND_AND_ARROW, target), Scene.Node(HAND_AND_ARROW, target));
		tutorial.pickCatArrow.lifeTime = 1;
		var arrow = tutorial.pickCatArrow.gameObject;

		Assert.True(Scene.Until(() => arrow.activeSelf, 2));
		Assert.True(Scene.Until(() => !arrow.activeSelf, 3));
		Assert.True(Scene.Until(() => arrow.activeSelf, 10));
		Host.Run(0.8f);
		Assert.True(arrow.activeSelf);
	}

	[Fact]
	public void TheIdleHandShowsAfterThreeSecondsWithoutADragAndEveryFiveUntilTheFirstOne()
	{
		var manager = Scene.Level();
		Scene.Sim(-300);
		var machine = Scene.CatMachine(manager, 2, Scene.CatPrefab("cat"));
		var hand = Scene.Make("idleHand", null, typeof(MeshRenderer), typeof(Animation), typeof(tk2dSprite), typeof(HelperHandAfk));
		hand.GetComponent<MeshRenderer>().enabled = false;
		var arrow = hand.GetComponent<HelperHandAfk>().arrowHelper = Scene.Make("idleArrow");
		arrow.SetActive(false);
		var shownAt = new System.Collections.Generic.List<double>();
		bool dragged = false;
		// Steps frame by frame to 21 s of game time and records each time the idle arrow turns on,
		// rounded to 0.1 s. The machine's only cat is dropped at 12 s.
		while (Time.time < 21)
		{
			if (Time.time >= 12 && !dragged) { Scene.Drop(machine, new Vector3(100, 0, 0)); dragged = true; }
			bool was = arrow.activeSelf;
			Host.Step();
			if (!was && arrow.activeSelf) shownAt.Add(System.Math.Round(Time.time, 1));
		}
		Assert.False(hand.GetComponent<MeshRenderer>().enabled);
		// The arrow shows at 3.0 s and 11.6 s and not after the drop at 12 s, and the hand's mesh
		// renderer is never turned on.
		Assert.Equal(new[] { 3.0, 11.6 }, shownAt);
	}

	[Fact]
	public void StarsUnlockSkinsThePauseMenuPicksOneAndTheDroppedCatWearsIt()
	{
		var manager = Scene.Level();
		// 40 stars unlock the black and magic skins, so three of the four skin buttons show when
		// the pause menu opens.
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalStars, 40);
		Scene.Sim(300);
		var machine = Scene.CatMachine(manager, 1, Scene.CatPrefab("cat"));
		var skins = machine.catTypePrefab.baseCat.AddComponent<CatSkinController>();
		skins.idSkin = "baseCat";
		skins.posibleCatSkins = new[] { new CatSkinController.CatSkin { skinType = CatSkinController.SkinType.MAGIC_CAT, catPrefab = Scene.CatPrefab("magicCat") } };
		var menu = Scene.PauseMenu();
		var panel = menu.skinPanel.GetComponent<SkinPanelController>();
		Host.Run(1f);

		manager.PauseGame = true;
		Host.Step();
		Assert.Equal(new[] { true, true, true, false }, panel.skinButton.Select(b => b.gameObject.activeSelf));
		Host.Step();
		// Button 2 picks the magic skin, which is saved under the cat's idSkin. Over half a second
		// in 32 ms steps, the selection arrow moves to within 5 units of that button's height.
		panel.skinButton[2].SendMessage("OnSkinButtonClick");
		Host.Run(0.5f, 0.032f);
		Assert.Equal((int)CatSkinController.SkinType.MAGIC_CAT, PlayerPrefsManager.GetSkinActive("baseCat"));
		Assert.InRange(panel.arrowSkin.position.y, panel.skinButton[2].transform.position.y - 5, panel.skinButton[2].transform.position.y + 5);

		manager.PauseGame = false;
		Scene.Drop(machine, new Vector3(100, 0, 0));
		// With the magic skin active, the dropped base cat is replaced by the skin's own prefab.
		Assert.NotNull(GameObject.Find("magicCat(Clone)"));
	}

	[Fact]
	public void NinjaPowerupSpendsCoinsStopsTheTimerAndDragsUntilItsShurikenTakesTheShield()
	{
		var manager = Scene.Level();
		// Starting with 250 coins: the panel shows 250, and the ninja button is usable. Buying the
		// ninja leaves 50, so it costs 200.
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalCoins, 250);
		var sim = Scene.Sim(300);
		sim.Stats.HasShield = true;
		sim.SetupIconSim.PrefabIconSim = Host.Prefab("iconSim");
		var machine = Scene.CatMachine(manager, 1, Scene.CatPrefab("cat"));
		var powerups = Scene.PauseMenu().powerupButtonsPanel.GetComponent<PowerupPanelController>();
		Host.Run(1f);
		manager.PauseGame = true;
		Host.Step();
		Assert.Equal("250", powerups.currentCoinsText.text);
		Assert.True(powerups.buttonNinja.collider.enabled);

		powerups.buttonNinja.SendMessage("UseNinjaPowerup");
		float timer = manager.GameStats.UpdateTimer;
		Host.Run(0.5f);
		// Half a second after the purchase, the time scale is 1 again, the level timer is held at
		// its value, and the sim still has its shield.
		Assert.Equal((50, true, 1f, timer, true), (PlayerPrefsManager.GetTotalCoins(), PowerUpNinja.powerUpNinjaActived, Time.timeScale, manager.GameStats.UpdateTimer, sim.Stats.HasShield));
		// While the ninja runs, the machine's cat cannot be dragged, and pausing keeps the
		// power-up panel hidden.
		Assert.False(Scene.DragPointCat(machine).collider.enabled);
		Assert.NotNull(GameObject.Find("ninjaCat(Clone)"));
		manager.PauseGame = true;
		Host.Step();
		Assert.False(powerups.powerupPanel.activeSelf);
		manager.PauseGame = false;

		// The power-up ends once its shuriken has reached the shielded sim. The shield is gone,
		// only the shuriken's effect is left, the ninja cat is gone a frame later, the timer runs
		// again and dragging works again.
		Assert.True(Scene.Until(() => !PowerUpNinja.powerUpNinjaActived));
		Assert.False(sim.Stats.HasShield);
		Assert.NotNull(GameObject.Find("fxShuriken(Clone)"));
		Assert.Null(GameObject.Find("shuriken(Clone)"));
		Host.Step();
		Assert.Null(GameObject.Find("ninjaCat(Clone)"));
		Assert.NotEqual(timer, manager.GameStats.UpdateTimer);
		Assert.True(Scene.DragPointCat(machine).collider.enabled);
	}

	[Fact]
	public void ARetryAfterTheNinjaPurchaseStartsWithThePowerUpOff()
	{
		Scene.Level(cats: 1);
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalCoins, 250);
		Scene.Infectable(0).Stats.HasShield = true;
		Scene.LevelGui();
		SimController reloaded = null;
		// The loader rebuilds a one-cat level whose infectable sim again has a shield, so the test
		// can check that the retried level starts with the power-up off and the shield untouched.
		Host.sceneLoader = name => { Scene.LevelObjects(cats: 1); reloaded = Scene.Infectable(0); reloaded.Stats.HasShield = true; Scene.LevelGui(); };
		Host.Run(0.5f);
		Object.FindObjectOfType<PowerupPanelController>().buttonNinja.SendMessage("UseNinjaPowerup");
		Object.FindObjectOfType<RetryButton>().SendMessage("OnClick");
		Host.Step();
		// One frame after the retry click the flag is still on; it is off by the time the reloaded
		// level has run 1.5 s.
		Assert.True(PowerUpNinja.powerUpNinjaActived);
		Host.Run(1.5f);
		Assert.Equal((false, true), (PowerUpNinja.powerUpNinjaActived, reloaded.Stats.HasShield));
	}

	[Fact]
	public void FacebookLoginGivesTheBonusAndInvitesLogoutRefreshesTheButtonAndAFeedKeepsItsAnswer()
	{
		Scene.Clean("MainMenu");
		var facebook = Scene.FacebookButton();
		var button = facebook.GetComponent<FacebookButton>();
		var feed = Scene.Add<FacebookFeed>("share");
		feed.FeedLink = "https://example.org/catbie";
		Host.Run(0.6f);
		// Scene.Shown gives three flags. Before login they read (true, false, false); after the
		// bonus login (false, false, true); after a second LoginFB (false, true, false), which is
		// the plain-login state the last Facebook test starts in.
		Assert.Equal((true, false, false), Scene.Shown(button));

		facebook.SendMessage("LoginFB");
		Host.Run(0.3f);
		// The bonus login adds 300 coins and records that the bonus was given, and the invite text
		// is in the last response.
		Assert.Equal((300, true), (PlayerPrefsManager.GetTotalCoins(), PlayerPrefsManager.IsFBCoinsGave()));
		Assert.Contains("Play Catbie with me!", facebook.lastResponse);
		Assert.Equal((false, false, true), Scene.Shown(button));

		facebook.SendMessage("LoginFB");
		Assert.Equal((false, true, false), Scene.Shown(button));
		// In the plain-login state the button sits at local x 246.
		Assert.Equal(246f, button.transform.localPosition.x);

		feed.SendMessage("Feed");
		Assert.Contains("https://example.org/catbie", feed.lastResponse);
	}

	[Fact]
	public void TheFirstLevelStartOfASeasonShowsOneInterstitialAndResetsTheSeasonCounters()
	{
		Scene.Clean("MainMenu");
		PlayerPrefsManager.CBSeasonNoFirstTimeMenu();
		PlayerPrefs.SetInt("seasonWins", 3);
		Scene.Add<CBSecureStartSeason>("season");
		// The loader adds CBStartLevel to every scene it loads, so both loads of SelectLevel below
		// run it.
		Host.sceneLoader = name => Scene.Add<CBStartLevel>("ads");
		Host.Step();
		Application.LoadLevel("SelectLevel");
		Host.Run(0.1f);
		// 0.1 s after the load one interstitial is cached and none is shown yet, and the season
		// wins have been zeroed; by 0.3 s it has been shown.
		Assert.Equal((1, 0, 0), (CBBinding.cachedInterstitials.Count, CBBinding.shownInterstitials.Count, PlayerPrefsManager.GetSeasonWins()));
		Host.Run(0.2f);
		Assert.Single(CBBinding.shownInterstitials);
		// Escape while the ad is showing counts as one back press.
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.Equal(1, CBBinding.backPresses);

		Application.LoadLevel("SelectLevel");
		Host.Run(0.5f);
		// The second load of SelectLevel caches nothing more, so the single interstitial stays the
		// one from the first load.
		Assert.Single(CBBinding.cachedInterstitials);
	}

	[Theory]
	[InlineData(0, true, 1)]
	[InlineData(1, false, 2)]
	[InlineData(2, true, 1)]
	public void TheTutorialPlaysOnAlternateVisitsOfALevel(int tries, bool plays, int triesAfter)
	{
		var manager = Scene.Level();
		// Tries are stored under the level name. An even count plays the tutorial and sets the
		// tries to 1; an odd count skips it and adds 1 (1 becomes 2).
		PlayerPrefs.SetInt("tutorialTry_0_5_level", tries);
		Scene.Tutorial(Scene.Node(DELAY_PAUSE));
		Host.Step();
		Assert.Equal((plays, triesAfter), (manager.SetupInitLevel.tutorialMode, PlayerPrefsManager.GetTutorialTries("0_5_level")));
	}

	[Theory]
	[InlineData(19, 0, 0, 0)]
	[InlineData(20, 1, 0, 0)]
	[InlineData(40, 1, 1, 0)]
	[InlineData(80, 1, 1, 1)]
	public void LevelStartUnlocksTheSkinsAtTwentyFortyAndEightyStars(int stars, int black, int magic, int bat)
	{
		Scene.Level();
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalStars, stars);
		// 19 stars unlock nothing; 20, 40 and 80 unlock black, magic and bat in turn, and each
		// count keeps the skins below it unlocked.
		Host.Step();
		Assert.Equal((black, magic, bat), (PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BLACK_CAT),
			PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.MAGIC_CAT), PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BAT_CAT)));
	}

	[Theory]
	[InlineData(199, false)]
	[InlineData(200, true)]
	public void TheNinjaButtonNeedsTwoHundredCoins(int coins, bool usable)
	{
		Scene.Level();
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalCoins, coins);
		var powerups = Scene.PauseMenu().powerupButtonsPanel.GetComponent<PowerupPanelController>();
		Host.Step();
		Assert.Equal(usable, powerups.buttonNinja.collider.enabled);
		// Below 200 coins the button's collider is off and its first child shows the disabled
		// frame. At 200 that child's spriteName stays null, since no name was set on it.
		Assert.Equal(usable ? null : "buttonDisabled_PU_nin", powerups.buttonNinja.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().spriteName);
	}

	[Fact]
	public void FacebookBonusIsGivenOnlyOnceAndAfterItTheButtonOffersAPlainLogin()
	{
		Scene.Clean("MainMenu");
		// With the bonus already marked as given, the button starts in the plain-login state, and
		// logging in adds no coins but still posts the invite.
		PlayerPrefsManager.FBCoinsGave();
		var facebook = Scene.FacebookButton();
		Host.Run(0.6f);
		Assert.Equal((false, true, false), Scene.Shown(facebook.GetComponent<FacebookButton>()));
		facebook.SendMessage("LoginFB");
		Host.Run(0.3f);
		Assert.Equal(0, PlayerPrefsManager.GetTotalCoins());
		Assert.Contains("Play Catbie with me!", facebook.lastResponse);
	}

	[Theory]
	[InlineData(true, 3, 0, true, 0, 0)]
	[InlineData(true, 0, 9, true, 0, 0)]
	[InlineData(true, 2, 8, false, 3, 9)]
	[InlineData(false, 0, 20, true, 0, 0)]
	[InlineData(false, 3, 19, false, 3, 19)]
	public void IngameAdsComeAtTheFourthWinTheTenthTryOrALossAfterTwentyTries(bool win, int wins, int tries, bool ad, int winsAfter, int triesAfter)
	{
		Scene.Level();
		if (!win) Scene.Sim(300); // with no cats, a level with a sim is lost and one without is won
		PlayerPrefs.SetInt("seasonWins", wins);
		PlayerPrefs.SetInt("seasonTries", tries);
		var gui = GameObject.Find("GUICameraCampaign");
		var ads = gui.AddComponent<CBIngame>();
		// The ads script is handed the GUI's win and lose panels. The level ends within the 1.5 s
		// run, and one of those panels opens.
		ads.winPanelController = gui.GetComponent<WinPanelController>();
		ads.losePanelController = gui.GetComponent<LosePanelController>();
		Host.Run(1.5f);
		Assert.True((win ? ads.winPanelController.panel : ads.losePanelController.panel).activeSelf);
		int shown = ad ? 1 : 0;
		Assert.Equal((shown, shown, winsAfter, triesAfter), (CBBinding.cachedInterstitials.Count, CBBinding.shownInterstitials.Count, PlayerPrefsManager.GetSeasonWins(), PlayerPrefsManager.GetSeasonTries()));
	}
}
