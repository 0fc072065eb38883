// The host's part for the tests: a clean engine, and the scene objects a job's scene would hold.
// Tests run one at a time because the engine's state is static.
using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	/// <summary>A clean engine, prefs and clock, with the level of that name loaded and its objects not yet awake.</summary>
	public static void Clean(string level = "Test")
	{
		Host.Reset(level);
		PowerUpNinja.powerUpNinjaActived = false;
		GameSettings.MuteMusic = false;
		GameSettings.isMuteSoundEffects = false;
	}

	/// <summary>A GameObject with these components, under the parent if one is given.</summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// A level scene as its file would hold it, named like "0_5_level": the GUI camera with the win,
	/// lose and pause panels, the main camera, the green floor, and the GameManager object (GameManager,
	/// SoundManager, LoadScene), with that many cats in the machine's slots. The objects wake when the
	/// first frame runs (or at Host.EndScene).
	/// </summary>
	public static GameManager Level(string name = "0_5_level", int bronze = 1, int silver = 2, int gold = 3, int cats = 0)
	{
		Clean(name);
		return LevelObjects(bronze, silver, gold, cats);
	}

	/// <summary>The objects of Level without cleaning the engine: a Host.sceneLoader reloading the level builds these.</summary>
	public static GameManager LevelObjects(int bronze = 1, int silver = 2, int gold = 3, int cats = 0)
	{
		var gui = Make("GUICameraCampaign", null, typeof(Camera), typeof(tk2dCamera), typeof(AudioSource), typeof(GUICamera));
		var win = gui.AddComponent<WinPanelController>();
		win.panel = Make("winPanel", gui.transform);
		win.goldeStars = Make("goldStars", win.panel.transform);
		win.silverStars = Make("silverStars", win.panel.transform);
		win.bronzeStars = Make("bronzeStars", win.panel.transform);
		win.zombies = Make("zombies", win.panel.transform, typeof(tk2dTextMesh), typeof(Animation)).GetComponent<tk2dTextMesh>();
		win.maxZombies = Add<tk2dTextMesh>("maxZombies", win.panel.transform);
		win.coins = Make("coins", win.panel.transform, typeof(tk2dTextMesh), typeof(Animation)).GetComponent<tk2dTextMesh>();
		win.panel.SetActive(false);
		var lose = gui.AddComponent<LosePanelController>();
		lose.panel = Make("losePanel", gui.transform);
		lose.loseText = Make("loseText", lose.panel.transform);
		lose.timeOutText = Make("timeOutText", lose.panel.transform);
		lose.panel.SetActive(false);
		Make("pausePanel", Make("Anchor (MiddleCenter)", gui.transform).transform).SetActive(false);

		var camera = Make("Main Camera", null, typeof(Camera), typeof(tk2dCamera));
		camera.tag = "MainCamera";
		var floor = Add<tk2dSlicedSprite>("GreenFloor");

		var manager = Make("GameManager", null, typeof(GameManager), typeof(SoundManager), typeof(LoadScene)).GetComponent<GameManager>();
		manager.SetupPrefabs.GreenFloor = floor.transform;
		manager.SetupPrefabs.LeftBoundary = Make("LeftBoundary");
		manager.SetupPrefabs.LeftBoundary.transform.position = new Vector3(-1000, 0, 0);
		manager.SetupPrefabs.RightBoundary = Make("RightBoundary");
		manager.SetupPrefabs.RightBoundary.transform.position = new Vector3(1000, 0, 0);
		manager.SetupInitLevel.NumberBronzeInfected = bronze;
		manager.SetupInitLevel.NumberSilverInfected = silver;
		manager.SetupInitLevel.NumberGoldInfected = gold;
		manager.SetupInitLevel.MusicLevel = new AudioClip();
		for (int i = 0; i < cats; i++) manager.SettingCats.CatCampaingLevel[i] = GameManager.Cats.TypeCat.BASE_CAT;
		return manager;
	}

	/// <summary>A sim tagged "Sim" as the level's prefab holds it: body, shadow, warning circle and the coin it drops.</summary>
	public static SimController Sim(float x, float y = 0, SimController.State state = SimController.State.C_IDLE)
	{
		var go = Make("Sim", null, typeof(CharacterController), typeof(SkeletonAnimation), typeof(CatAttacher), typeof(SimController));
		go.tag = "Sim";
		go.transform.position = new Vector3(x, y, -20);
		var cc = go.GetComponent<CharacterController>();
		cc.radius = 20; cc.height = 100; cc.center = new Vector3(0, 50, 0);
		var body = Make("bodyCollider", go.transform, typeof(BoxCollider));
		body.layer = LayerMask.NameToLayer("bodyCollider");
		body.GetComponent<BoxCollider>().size = new Vector3(40, 100, 40);
		body.GetComponent<BoxCollider>().center = new Vector3(0, 50, 0);
		body.GetComponent<BoxCollider>().isTrigger = true;
		Make("bodyColliderShadow", go.transform);
		var circle = Make("helperCircle", go.transform, typeof(tk2dSprite), typeof(Animation));
		Make("circleChild", circle.transform, typeof(tk2dSprite));
		var sim = go.GetComponent<SimController>();
		sim.Settings.HelperCircleWarn = circle.AddComponent<HelperCircleWarning>();
		sim.SetupInitSim.IntialState = state;
		return sim;
	}

	/// <summary>A crack tagged "Crack" of that type, with the icon an interactive one looks up.</summary>
	public static Crack Crack(Crack.TCrack type)
	{
		var crack = Add<Crack>("Crack");
		crack.tag = "Crack";
		crack.TypeCrack = type;
		Make("IntercativeIcon", crack.transform);
		return crack;
	}

	/// <summary>
	/// The level's in-game GUI on the GUI camera: the pause button and the panels the pause shows, the
	/// power-up panel, the Escape handler, the retry button, and the next button on the win panel.
	/// </summary>
	public static void LevelGui()
	{
		var gui = GameObject.Find("GUICameraCampaign");
		var anchor = gui.transform.FindChild("Anchor (MiddleCenter)");
		var loading = Make("loadingScreen", gui.transform);
		loading.SetActive(false);
		var pause = Add<PauseBotton>("pauseButton", anchor);
		Add<RetryButton>("retryButton", anchor).loadingScreen = loading;
		Add<NextLevel>("nextButton", gui.GetComponent<WinPanelController>().panel.transform).loadingScreen = loading;

		var powerups = gui.AddComponent<PowerupPanelController>();
		powerups.powerupPanel = Make("powerupButtons", anchor);
		powerups.buttonNinja = Make("ninjaButton", powerups.powerupPanel.transform, typeof(BoxCollider));
		Add<tk2dSlicedSprite>("sprite", powerups.buttonNinja.transform);
		powerups.currentCoinsText = Add<tk2dTextMesh>("coins", powerups.powerupPanel.transform);
		var panels = gui.AddComponent<PausePanelController>();
		panels.panel = anchor.FindChild("pausePanel").gameObject;
		panels.soundPanel = Make("soundPanel", anchor);
		panels.powerupButtonsPanel = powerups.powerupPanel;
		panels.skinPanel = Make("skinPanel", anchor);

		var back = gui.AddComponent<IngameBack>();
		back.pausePanel = panels.panel;
		back.losePanel = gui.GetComponent<LosePanelController>().panel;
		back.winPanel = gui.GetComponent<WinPanelController>().panel;
		back.pauseButton = pause;
	}
}
