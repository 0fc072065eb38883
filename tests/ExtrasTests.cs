using System.Linq;
using Chartboost;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
	[Fact]
	public void StarsUnlockSkinsThePauseMenuPicksOneAndTheDroppedCatWearsIt()
	{
		var manager = Scene.Level();
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalStars, 40);
		Scene.Sim(300);
		var machine = Scene.CatMachine(manager, 1, Scene.CatPrefab("cat"));
		var skins = machine.catTypePrefab.baseCat.AddComponent<CatSkinController>();
		skins.idSkin = "baseCat";
		skins.posibleCatSkins = new[] {
			new CatSkinController.CatSkin { skinType = CatSkinController.SkinType.NONE, catPrefab = Scene.CatPrefab("cat") },
			new CatSkinController.CatSkin { skinType = CatSkinController.SkinType.MAGIC_CAT, catPrefab = Scene.CatPrefab("magicCat") } };
		var menu = Scene.PauseMenu();
		var panel = menu.skinPanel.GetComponent<SkinPanelController>();
		Host.Run(1f);

		manager.PauseGame = true;
		Host.Step();
		Assert.Equal(new[] { true, true, true, false }, panel.skinButton.Select(b => b.gameObject.activeSelf));
		panel.skinButton[2].SendMessage("OnSkinButtonClick");
		Host.Run(0.5f);
		Assert.Equal((int)CatSkinController.SkinType.MAGIC_CAT, PlayerPrefsManager.GetSkinActive("baseCat"));
		Assert.InRange(panel.arrowSkin.position.y, panel.skinButton[2].transform.position.y - 5, panel.skinButton[2].transform.position.y + 5);

		manager.PauseGame = false;
		Scene.Drop(machine, new Vector3(100, 0, 0));
		Assert.NotNull(GameObject.Find("magicCat(Clone)"));
	}

	[Fact]
	public void NinjaPowerupSpendsCoinsStopsTheTimerBlocksDragsAndTheShurikenTakesTheShield()
	{
		var manager = Scene.Level();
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
		Host.Run(1f);
		Assert.Equal((50, true, 1f, timer), (PlayerPrefsManager.GetTotalCoins(), PowerUpNinja.powerUpNinjaActived, Time.timeScale, manager.GameStats.UpdateTimer));
		Assert.False(Scene.DragPointCat(machine).collider.enabled);
		manager.PauseGame = true;
		Host.Step();
		Assert.False(powerups.powerupPanel.activeSelf);
		manager.PauseGame = false;

		var shuriken = Scene.Add<PU_ninjaCat_shuriken>("shuriken");
		shuriken.targetSim = sim;
		shuriken.fx_shuriken = Host.Prefab("fxShuriken");
		Host.Run(0.8f);
		Assert.False(sim.Stats.HasShield);
		Assert.NotNull(GameObject.Find("fxShuriken(Clone)"));
		Assert.Null(GameObject.Find("shuriken"));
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
		Assert.Equal((true, false, false), Scene.Shown(button));

		facebook.SendMessage("LoginFB");
		Host.Run(0.3f);
		Assert.Equal((300, true), (PlayerPrefsManager.GetTotalCoins(), PlayerPrefsManager.IsFBCoinsGave()));
		Assert.Contains("Play Catbie with me!", facebook.lastResponse);
		Assert.Equal((false, false, true), Scene.Shown(button));

		facebook.SendMessage("LoginFB");
		Assert.Equal((false, true, false), Scene.Shown(button));
		Assert.Equal(246f, button.transform.localPosition.x);

		feed.SendMessage("Feed");
		Assert.Contains("https://example.org/catbie", feed.lastResponse);
	}

	[Fact]
	public void FacebookBonusIsGivenOnlyOnceAndAfterItTheButtonOffersAPlainLogin()
	{
		Scene.Clean("MainMenu");
		PlayerPrefsManager.FBCoinsGave();
		var facebook = Scene.FacebookButton();
		Host.Run(0.6f);
		Assert.Equal((false, true, false), Scene.Shown(facebook.GetComponent<FacebookButton>()));
		facebook.SendMessage("LoginFB");
		Host.Run(0.3f);
		Assert.Equal(0, PlayerPrefsManager.GetTotalCoins());
		Assert.Contains("Play Catbie with me!", facebook.lastResponse);
	}

	[Fact]
	public void TheFirstLevelStartOfASeasonShowsOneInterstitialAndResetsTheSeasonCounters()
	{
		Scene.Clean("MainMenu");
		PlayerPrefsManager.CBSeasonNoFirstTimeMenu();
		PlayerPrefs.SetInt("seasonWins", 3);
		Scene.Add<CBSecureStartSeason>("season");
		Host.sceneLoader = name => Scene.Add<CBStartLevel>("ads");
		Host.Step();
		Application.LoadLevel("SelectLevel");
		Host.Run(0.1f);
		Assert.Equal((1, 0, 0), (CBBinding.cachedInterstitials.Count, CBBinding.shownInterstitials.Count, PlayerPrefsManager.GetSeasonWins()));
		Host.Run(0.2f);
		Assert.Single(CBBinding.shownInterstitials);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.Equal(1, CBBinding.backPresses);

		Application.LoadLevel("SelectLevel");
		Host.Run(0.5f);
		Assert.Single(CBBinding.cachedInterstitials);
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
		if (!win) Scene.Sim(300);
		PlayerPrefs.SetInt("seasonWins", wins);
		PlayerPrefs.SetInt("seasonTries", tries);
		var gui = GameObject.Find("GUICameraCampaign");
		var ads = gui.AddComponent<CBIngame>();
		ads.winPanelController = gui.GetComponent<WinPanelController>();
		ads.losePanelController = gui.GetComponent<LosePanelController>();
		Host.Run(1.5f);
		Assert.True((win ? ads.winPanelController.panel : ads.losePanelController.panel).activeSelf);
		int shown = ad ? 1 : 0;
		Assert.Equal((shown, shown, winsAfter, triesAfter), (CBBinding.cachedInterstitials.Count, CBBinding.shownInterstitials.Count, PlayerPrefsManager.GetSeasonWins(), PlayerPrefsManager.GetSeasonTries()));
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
		Assert.Equal(usable ? null : "buttonDisabled_PU_nin", powerups.buttonNinja.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().spriteName);
	}
}
