using System.Linq;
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
}
