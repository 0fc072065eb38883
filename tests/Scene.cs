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
		FB.Logout();
		Chartboost.CBBinding.cachedInterstitials.Clear();
		Chartboost.CBBinding.shownInterstitials.Clear();
		Chartboost.CBBinding.backPresses = 0;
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
	/// SoundManager, LoadScene). The objects wake when the first frame runs (or at Host.EndScene).
	/// </summary>
	public static GameManager Level(string name = "0_5_level", int bronze = 1, int silver = 2, int gold = 3)
	{
		Clean(name);
		var gui = Make("GUICameraCampaign", null, typeof(Camera), typeof(tk2dCamera), typeof(AudioSource), typeof(GUICamera));
		var win = gui.AddComponent<WinPanelController>();
		win.panel = Make("winPanel", gui.transform);
		win.goldeStars = Make("goldStars", win.panel.transform);
		win.silverStars = Make("silverStars", win.panel.transform);
		win.bronzeStars = Make("bronzeStars", win.panel.transform);
		win.zombies = Add<tk2dTextMesh>("zombies", win.panel.transform);
		win.maxZombies = Add<tk2dTextMesh>("maxZombies", win.panel.transform);
		win.coins = Add<tk2dTextMesh>("coins", win.panel.transform);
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

	/// <summary>A cat's prefab as the machine drops it: body, skeleton, depth, shadow and helper circle.</summary>
	public static GameObject CatPrefab(string name)
	{
		var cat = Host.Prefab(name);
		foreach (var type in new[] { typeof(CharacterController), typeof(SkeletonAnimation), typeof(ConfigZ), typeof(CatController) })
			cat.AddComponent(type);
		cat.GetComponent<CatController>().shadow = Make("shadow", cat.transform);
		cat.GetComponent<CatController>().helperCircle = Make("helperCircle", cat.transform);
		cat.GetComponent<CatController>().helperCircle.SetActive(false);
		return cat;
	}

	/// <summary>
	/// The level's cat machine on the GUI camera, holding that many base cats: each one is a copy of a
	/// draggable prefab (collider, drag item, DroppableBaseCat and its drop marker) that drops the
	/// given cat prefab. The first cat waits at the drag point, the others in the tube.
	/// </summary>
	public static CatMachineControllerCampaign CatMachine(GameManager manager, int cats, GameObject cat)
	{
		var drag = Host.Prefab("baseCatDrag");
		drag.AddComponent<BoxCollider>();
		drag.AddComponent<tk2dUIDragItem>();
		drag.AddComponent<DroppableBaseCat>().prefab = cat;
		Make("dropMarker", drag.transform);

		var machine = Make("catMachine", GameObject.Find("GUICameraCampaign").transform, typeof(CatHelper), typeof(CatMachineControllerCampaign));
		var helper = machine.GetComponent<CatHelper>();
		helper.spriteCatHelper = Add<tk2dSlicedSprite>("catHelperFrame", machine.transform);
		helper.containter = Make("catHelper", machine.transform, typeof(Animation));
		var controller = machine.GetComponent<CatMachineControllerCampaign>();
		controller.catTypePrefab.baseCat = drag;
		controller.dragPoint = Make("dragPoint", Make("machineExit", machine.transform, typeof(Animation)).transform, typeof(Animation)).transform;
		controller.dragPoint.position = new Vector3(-400, -300, 0);
		controller.tubeParent = Make("tubeParent", machine.transform, typeof(Animation)).transform;
		Make("tube", controller.tubeParent);
		controller.tubePoints = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			controller.tubePoints[i] = Make("tubePoint" + i, controller.tubeParent, typeof(Animation)).transform;
			controller.tubePoints[i].position = new Vector3(-340 + 60 * i, -300, 0);
		}
		controller.dragCatIconHelper = Make("dragCatIcon", machine.transform);
		controller.dragCatIconHelper.SetActive(false);
		for (int i = 0; i < cats; i++) manager.SettingCats.CatCampaingLevel[i] = GameManager.Cats.TypeCat.BASE_CAT;
		return controller;
	}

	/// <summary>The cat at the machine's drag point (after the first frames).</summary>
	public static DroppableBaseCat DragPointCat(CatMachineControllerCampaign machine)
	{
		return machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>();
	}

	/// <summary>A finger drags the cat at the drag point to that GUI position and lets go (frames run).</summary>
	public static void Drop(CatMachineControllerCampaign machine, Vector3 to)
	{
		var cat = DragPointCat(machine);
		cat.SendMessage("OnDown");
		cat.GetComponent<tk2dUIDragItem>().isBtnActive = true;
		Host.Step();
		cat.transform.position = to;
		Host.Step();
		cat.GetComponent<tk2dUIDragItem>().isBtnActive = false;
		Host.Step();
	}

	/// <summary>
	/// The level's pause menu on the GUI camera: PausePanelController and what it shows while the game
	/// is paused, the pause panel, the sound panel, the power-up panel (coin count, ninja button) and
	/// the skin panel (the arrow and the four skin buttons, one a row). Active at load, hidden by the
	/// first frame.
	/// </summary>
	public static PausePanelController PauseMenu()
	{
		var gui = GameObject.Find("GUICameraCampaign").transform;
		var menu = gui.gameObject.AddComponent<PausePanelController>();
		menu.panel = gui.FindChild("Anchor (MiddleCenter)").FindChild("pausePanel").gameObject;
		menu.soundPanel = Make("soundPanel", gui);
		menu.powerupButtonsPanel = Make("powerupPanel", gui, typeof(PowerupPanelController));
		var powerups = menu.powerupButtonsPanel.GetComponent<PowerupPanelController>();
		powerups.powerupPanel = menu.powerupButtonsPanel;
		powerups.buttonNinja = Make("buttonNinja", powerups.transform, typeof(BoxCollider), typeof(PowerupButton));
		Add<tk2dSlicedSprite>("buttonSprite", powerups.buttonNinja.transform);
		powerups.currentCoinsText = Add<tk2dTextMesh>("coins", powerups.transform);
		menu.skinPanel = Make("skinPanel", gui, typeof(SkinPanelController));
		var skins = menu.skinPanel.GetComponent<SkinPanelController>();
		skins.arrowSkin = Make("arrowSkin", skins.transform).transform;
		Make("arrow", skins.arrowSkin);
		skins.skinButton = new SkinButton[4];
		for (int i = 0; i < 4; i++)
		{
			skins.skinButton[i] = Add<SkinButton>("skinButton" + i, skins.transform);
			skins.skinButton[i].index = i;
			skins.skinButton[i].skinPanel = skins;
			skins.skinButton[i].transform.position = new Vector3(0, 100 - 60 * i, 0);
		}
		return menu;
	}

	/// <summary>A menu's Facebook button: FacebookInit (sign-in, bonus, invites) and FacebookButton with its bonus, login and logout containers.</summary>
	public static FacebookInit FacebookButton()
	{
		var go = Make("facebookButton", null, typeof(Animation), typeof(FacebookButton), typeof(FacebookInit));
		var button = go.GetComponent<FacebookButton>();
		button.bonusContainter = Make("bonus", go.transform);
		button.loginContainter = Make("login", go.transform);
		button.logoutContainter = Make("logout", go.transform);
		return go.GetComponent<FacebookInit>();
	}

	/// <summary>Which of the Facebook button's containers show: bonus, login, logout.</summary>
	public static (bool, bool, bool) Shown(FacebookButton button)
	{
		return (button.bonusContainter.activeSelf, button.loginContainter.activeSelf, button.logoutContainter.activeSelf);
	}

	/// <summary>
	/// The level's tutorial with these event nodes: TutorialManager, the hand (sprite, renderer,
	/// animation) and the pick-cat arrow (border and arrow sprites) on the GUI camera, the circle
	/// prefab (CircleSim with its base circle, icon circle and icon) and the put-base-cat marker prefab.
	/// </summary>
	public static TutorialManager Tutorial(params TutorialManager.EventNode[] nodes)
	{
		var gui = GameObject.Find("GUICameraCampaign").transform;
		var tutorial = Add<TutorialManager>("tutorial");
		tutorial.eventNodes = nodes;
		tutorial.nodeTutorial = new AudioClip();
		tutorial.tut_putBaseCat = Host.Prefab("putBaseCat");
		var hand = tutorial.tutorialHand = Add<TutorialHand>("tutorialHand", gui);
		hand.tutorialManager = tutorial;
		hand.handSprite = Make("handSprite", hand.transform, typeof(MeshRenderer), typeof(Animation), typeof(tk2dSprite)).GetComponent<tk2dSprite>();
		hand.rendererHand = hand.handSprite.GetComponent<MeshRenderer>();
		tutorial.pickCatArrow = Add<TutorialPickCatArrow>("pickCatArrow", gui);
		var border = Make("border", tutorial.pickCatArrow.transform, typeof(MeshRenderer), typeof(Animation), typeof(tk2dSprite));
		Make("arrow", border.transform, typeof(MeshRenderer), typeof(tk2dSprite));
		var circle = Host.Prefab("circleHelper").AddComponent<CircleSim>();
		circle.baseCircle = Make("baseCircle", circle.transform, typeof(tk2dSprite));
		circle.iconCircle = Make("iconCircle", circle.transform, typeof(tk2dSprite));
		circle.spriteBaseCircle = circle.baseCircle.GetComponent<tk2dSprite>();
		circle.spriteIconCircle = circle.iconCircle.GetComponent<tk2dSprite>();
		circle.spriteIcon = Add<tk2dSprite>("icon", circle.iconCircle.transform);
		circle.baseCircle.SetActive(false);
		circle.iconCircle.SetActive(false);
		tutorial.circleHelperPrefab = circle.gameObject;
		return tutorial;
	}

	public static TutorialManager.EventNode Node(TutorialManager.EventNode.TypeEventNode type, GameObject target = null,
		TutorialManager.EventNode.TypePutCatHelper putCat = TutorialManager.EventNode.TypePutCatHelper.NONE)
	{
		return new TutorialManager.EventNode { typeEventNode = type, target = target, typePutCatHelper = putCat };
	}
}
