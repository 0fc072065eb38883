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
		DroppableBaseCat.IS_DRAGGING = false;
		GameSettings.MuteMusic = false;
		GameSettings.isMuteSoundEffects = false;
	}

	/// <summary>A GameObject with these components, under the parent if one is given.</summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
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
	/// <summary>A prefab (outside the scene, for Instantiate) with these components, under the parent prefab if one is given.</summary>
	public static GameObject Prefab(string name, Transform parent = null, params Type[] components)
	{
		var go = Host.Prefab(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>
	/// Level with what play needs on top: the level's cats (one base cat if none is given), a clean
	/// sim at x = 600 (a level with no cat or no sim left ends at once), CameraController on the main
	/// camera, the coin counter (CoinGUI) on the GUI camera, and the gesture detector.
	/// </summary>
	public static GameManager Play(params GameManager.Cats.TypeCat[] cats)
	{
		var manager = Level();
		manager.SettingCats.CatCampaingLevel = cats.Length > 0 ? cats : new[] { GameManager.Cats.TypeCat.BASE_CAT };
		GameObject.Find("Main Camera").AddComponent<CameraController>();
		Make("CoinGUI", GameObject.Find("GUICameraCampaign").transform, typeof(CoinGUI));
		Make("Gestures", null, typeof(BasicDetector));
		Infectable(600);
		return manager;
	}

	/// <summary>A coin prefab (Coin or CoinInteractiveCity): the coin, its animated sprite and its effects.</summary>
	public static GameObject CoinPrefab<T>() where T : MonoBehaviour
	{
		var coin = Prefab("Coin", null, typeof(ConfigZ), typeof(T));
		Prefab("coinSprite", coin.transform, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		foreach (var name in new[] { "shinyEffectPrefab01", "shinyEffectPrefab02" })
			typeof(T).GetField(name).SetValue(coin.GetComponent<T>(), Prefab(name));
		return coin;
	}

	/// <summary>
	/// A sim (Sim) with its infection bar, coin and icon prefabs, and a body collider deep enough
	/// for the rays cast down from a cat, whose depth is not the sim's (sims sort by z on their floor).
	/// </summary>
	public static SimController Infectable(float x, float y = 0)
	{
		var sim = Sim(x, y);
		sim.transform.Find("bodyCollider").GetComponent<BoxCollider>().size = new Vector3(40, 100, 1000);
		var bar = Prefab("InfectedBarSim");
		Prefab("InfectedBar", bar.transform, typeof(tk2dClippedSprite));
		sim.SetupBarInfectedSim.InfectedBar = bar;
		sim.SetupCoinsSim.PrefabCoin = CoinPrefab<Coin>();
		sim.SetupIconSim.PrefabIconSim = Prefab("iconSim", null, typeof(tk2dSprite));
		return sim;
	}
	/// <summary>A base cat prefab: body, skeleton, depth, CatController with its shadow, helper circle and death particles.</summary>
	public static GameObject CatPrefab()
	{
		var cat = Prefab("BaseCat", null, typeof(CharacterController), typeof(SkeletonAnimation), typeof(ConfigZ), typeof(CatController));
		cat.tag = "Cat";
		var cc = cat.GetComponent<CharacterController>();
		cc.radius = 20; cc.height = 40; cc.center = new Vector3(0, 20, 0);
		var controller = cat.GetComponent<CatController>();
		controller.shadow = Prefab("shadow", cat.transform, typeof(tk2dSprite));
		controller.helperCircle = Prefab("helperCircle", cat.transform, typeof(tk2dSprite));
		controller.helperCircle.SetActive(false);
		controller.deadParticles = Prefab("deadParticles");
		return cat;
	}

	/// <summary>A cat dropped as DroppableBaseCat.OnUpCat drops it: from the height given, falling to (x, y).</summary>
	public static CatController FallingCat(float x, float y, float from = 600)
	{
		var cat = ((GameObject)UnityEngine.Object.Instantiate(CatPrefab(), new Vector3(x, from, -9), Quaternion.identity)).GetComponent<CatController>();
		cat.targetPosition = new Vector3(x, y - 10, -9);
		return cat;
	}
	/// <summary>
	/// A droppable cat of the machine of type T, whose release drops the given falling-cat prefab
	/// (a base cat if none). Its first child is the drop marker; then come its previews.
	/// </summary>
	public static GameObject DroppablePrefab<T>(GameObject falling = null) where T : DroppableBaseCat
	{
		var go = Prefab(typeof(T).Name, null, typeof(BoxCollider), typeof(tk2dUIDragItem), typeof(tk2dSprite), typeof(T));
		Prefab("target", go.transform);
		var cat = go.GetComponent<T>();
		cat.prefab = falling ?? CatPrefab();
		GameObject Preview(string name) { var p = Prefab(name, go.transform); p.SetActive(false); return p; }
		if (cat is DroppableLoveCat love) love.loveArrowHelper = Preview("loveArrows");
		if (cat is DroppableBombCat bomb) bomb.explosionHelper = Preview("explosion");
		if (cat is DroppableDropTripleCat triple) { triple.catLeft = Preview("catLeft"); triple.catRight = Preview("catRight"); }
		return go;
	}

	/// <summary>A falling triple cat prefab: three base cats side by side.</summary>
	public static GameObject TripleCatPrefab()
	{
		var triple = Prefab("TripleCat");
		for (int i = -1; i <= 1; i++)
		{
			var cat = CatPrefab();
			cat.transform.parent = triple.transform;
			cat.transform.localPosition = new Vector3(100 * i, 0, 0);
		}
		return triple;
	}

	// What both machines hold: a droppable prefab per cat type and the helper icon.
	static T MachineParts<T>(GameObject go) where T : CatMachineController
	{
		var machine = go.GetComponent<T>();
		machine.catTypePrefab.baseCat = DroppablePrefab<DroppableBaseCat>();
		machine.catTypePrefab.loveCat = DroppablePrefab<DroppableLoveCat>();
		machine.catTypePrefab.bombCat = DroppablePrefab<DroppableBombCat>();
		machine.catTypePrefab.speedCat = DroppablePrefab<DroppableSpeedCat>();
		machine.catTypePrefab.tripleCat = DroppablePrefab<DroppableDropTripleCat>(TripleCatPrefab());
		machine.dragCatIconHelper = Make("dragCatIconHelper", go.transform);
		machine.dragCatIconHelper.SetActive(false);
		return machine;
	}

	/// <summary>The arcade cat machine on the GUI camera: five columns, each with its count label and four portrait slots.</summary>
	public static CatMachineControllerArcade ArcadeMachine()
	{
		var go = Make("CatMachineArcade", GameObject.Find("GUICameraCampaign").transform, typeof(CatMachineControllerArcade));
		go.transform.position = new Vector3(-400, 250, 0);
		var machine = MachineParts<CatMachineControllerArcade>(go);
		machine.catListForniture = new GameObject[20];
		for (int i = 0; i < 5; i++)
		{
			var column = Make("column" + i, go.transform);
			column.transform.localPosition = new Vector3(80 * i, 0, 0);
			machine.catList.Add(column);
			machine.textCountCatList.Add(Add<tk2dTextMesh>("count" + i, column.transform));
			machine.textCountCatList[i].gameObject.SetActive(false);
			for (int j = 0; j < 4; j++)
			{
				machine.catListForniture[4 * i + j] = Make("portrait" + j, column.transform, typeof(tk2dSprite));
				machine.catListForniture[4 * i + j].SetActive(false);
			}
		}
		return machine;
	}

	/// <summary>
	/// The campaign cat machine on the GUI camera: the drag point in its exit, the tube with five
	/// slots, the helper icon, and the cat helper with one hint per cat type.
	/// </summary>
	public static CatMachineControllerCampaign Machine()
	{
		var go = Make("CatMachine", GameObject.Find("GUICameraCampaign").transform, typeof(CatMachineControllerCampaign), typeof(CatHelper));
		go.transform.position = new Vector3(-400, 250, 0);
		var machine = MachineParts<CatMachineControllerCampaign>(go);
		machine.dragPoint = Make("dragPoint", Make("exitMachine", go.transform, typeof(Animation)).transform, typeof(Animation)).transform;
		machine.tubeParent = Make("tubeParent", go.transform, typeof(Animation)).transform;
		Make("tube", machine.tubeParent);
		machine.tubePoints = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			machine.tubePoints[i] = Make("tubePoint" + i, machine.tubeParent, typeof(Animation)).transform;
			machine.tubePoints[i].localPosition = new Vector3(60 * (i + 1), 0, 0);
		}
		var helper = go.GetComponent<CatHelper>();
		helper.spriteCatHelper = Add<tk2dSlicedSprite>("catHelper", go.transform);
		helper.containter = Make("catHelperContainer", go.transform, typeof(Animation));
		helper.tutorials = new GameObject[6];
		for (int i = 0; i < 6; i++) helper.tutorials[i] = Make("tutorial" + i, helper.containter.transform, typeof(tk2dSprite));
		return machine;
	}
	/// <summary>The help-mode trail of falling dots (HelperFallingCat with its FallingCatNode dots) in the level.</summary>
	public static HelperFallingCat FallingDots(int count = 4)
	{
		var helper = Add<HelperFallingCat>("HelperFallingCat");
		helper.nodes = new GameObject[count];
		for (int i = 0; i < count; i++)
			helper.nodes[i] = Make("dot" + i, helper.transform, typeof(tk2dSprite), typeof(MeshRenderer), typeof(FallingCatNode));
		return helper;
	}
	/// <summary>A hole in the floor (open from the start), tagged "Crack".</summary>
	public static Crack Crack(float x, float y)
	{
		var go = Make("Crack", null, typeof(BoxCollider), typeof(Crack));
		go.tag = "Crack";
		go.transform.position = new Vector3(x, y, -20);
		go.GetComponent<BoxCollider>().size = new Vector3(80, 20, 1000);
		go.GetComponent<BoxCollider>().isTrigger = true;
		var crack = go.GetComponent<Crack>();
		crack.TypeCrack = global::Crack.TCrack.HOLE_CRACK;
		return crack;
	}
	/// <summary>A bird prefab: its skeleton as first child, the feather it bursts into and the city coin it drops.</summary>
	public static GameObject BirdPrefab()
	{
		var go = Prefab("Bird", null, typeof(Bird));
		Prefab("skeleton", go.transform, typeof(SkeletonAnimation));
		var bird = go.GetComponent<Bird>();
		bird.fx_feather = Prefab("feather", null, typeof(tk2dSprite), typeof(Feather));
		bird.coin = CoinPrefab<CoinInteractiveCity>();
		return go;
	}
}
