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

	/// <summary>A GameObject with these components, at the origin of the parent if one is given.</summary>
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
	/// <summary>A base cat prefab (see Cat).</summary>
	public static GameObject CatPrefab()
	{
		return Cat<CatController>(0, 0, false).gameObject;
	}

	/// <summary>A cat (of the prefab given, a base cat if none) dropped as DroppableBaseCat.OnUpCat drops it: from the height given, falling to (x, y).</summary>
	public static CatController FallingCat(float x, float y, float from = 600, GameObject prefab = null)
	{
		var cat = ((GameObject)UnityEngine.Object.Instantiate(prefab ?? CatPrefab(), new Vector3(x, from, -9), Quaternion.identity)).GetComponent<CatController>();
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
	/// <summary>A crack of that type (a hole, open from the start, if none is given), tagged "Crack", with the children its type looks up.</summary>
	public static Crack Crack(float x, float y, global::Crack.TCrack type = global::Crack.TCrack.HOLE_CRACK)
	{
		var go = Make("Crack", null, typeof(BoxCollider), typeof(Crack));
		go.tag = "Crack";
		go.transform.position = new Vector3(x, y, -20);
		go.GetComponent<BoxCollider>().size = new Vector3(80, 20, 1000);
		go.GetComponent<BoxCollider>().isTrigger = true;
		Add<SkeletonAnimation>("sewerObject", go.transform);
		Add<SkeletonAnimation>("IntercativeIcon", go.transform);
		var crack = go.GetComponent<Crack>();
		crack.TypeCrack = type;
		return crack;
	}

	/// <summary>
	/// A sim of the given skin placed in a state, facing a side, with all its prefabs (bar, coins,
	/// icon, stun stars, death cloud, love arrow, the icons of mobile and music skins); the body collider (hit by bullets, bricks and cats) stands
	/// above the controller.
	/// </summary>
	public static SimController Person(float x, float y, SimController.State state, SimController.DirectionType facing = SimController.DirectionType.RIGHT, SimController.Skin skin = SimController.Skin.NONE_SKIN)
	{
		var sim = Infectable(x, y);
		sim.SetupLoveCatSim.PrefabArrowLoveCat = Prefab("loveArrow", null, typeof(tk2dSprite));
		sim.SetupInitSim.IntialState = state;
		sim.SetupInitSim.InitialDirection = facing;
		sim.Stats.TSkin = skin;
		if (skin == SimController.Skin.MOBILE_SKIN || skin == SimController.Skin.MUSIC_SKIN)
		{
			var icons = Make("icons", sim.transform);
			Make("noListenIconSprite", icons.transform);
			Make("noSeeIconSprite", icons.transform);
		}
		sim.SetupStunnedSim.GameObjectStarParticle = Prefab("stars");
		sim.SetupZombieSim.ZombieCloudPrefab = Prefab("zombieCloud");
		var body = sim.transform.Find("bodyCollider");
		body.gameObject.AddComponent<TriggerBodyCollider>();
		body.GetComponent<BoxCollider>().size = new Vector3(40, 120, 1000);
		body.GetComponent<BoxCollider>().center = new Vector3(0, 60, 0);
		return sim;
	}

	/// <summary>A trigger box of that size at (x, y) carrying the component, as a level object (bin, wall, barrier...).</summary>
	public static T Trigger<T>(float x, float y, float width = 20, float height = 300) where T : MonoBehaviour
	{
		var go = Make(typeof(T).Name, null, typeof(BoxCollider), typeof(T));
		go.transform.position = new Vector3(x, y, -20);
		var box = go.GetComponent<BoxCollider>();
		box.size = new Vector3(width, height, 400);
		box.isTrigger = true;
		return go.GetComponent<T>();
	}

	/// <summary>An officer (police skin) of that type as the level holds it, with its bullet and rope prefabs.</summary>
	public static SimController Officer(float x, float y, SimController.TOfficer type, SimController.DirectionType facing, SimController.State state = SimController.State.C_IDLE)
	{
		var officer = Person(x, y, state, facing, SimController.Skin.POLY_SKIN);
		officer.Stats.TypeOfficer = type;
		var enforce = officer.SetupPolyEnforce;
		enforce.DistanceSearch = 200;
		enforce.TimeToWaitShoot = 0.3f;
		enforce.TimeInAlertState = 1;
		enforce.DelayAnimRope = 1;
		enforce.PrefabSpecialAnimationOfficer = Prefab("officerRope");
		enforce.PrefabBullet = Prefab("Bullet", null, typeof(CharacterController), typeof(tk2dSprite), typeof(Bullet));
		enforce.PrefabBullet.tag = "Bullet";
		enforce.PrefabBullet.GetComponent<CharacterController>().radius = 5;
		return officer;
	}

	/// <summary>
	/// A cat with that controller as its prefab holds it: controller, shadow, helper circle, the aim
	/// point of bullets, a body hit by bullets, and its death particles. Placed in the level (it
	/// starts in game) or, if not placed, a prefab to drop.
	/// </summary>
	public static T Cat<T>(float x, float y, bool placed = true) where T : CatController
	{
		Func<string, Transform, Type[], GameObject> part = (name, parent, types) => placed ? Make(name, parent, types) : Prefab(name, parent, types);
		var go = part("Cat", null, new[] { typeof(CharacterController), typeof(SkeletonAnimation), typeof(ConfigZ) });
		go.tag = "Cat";
		var cc = go.GetComponent<CharacterController>();
		cc.radius = 20; cc.height = 40; cc.center = new Vector3(0, 20, 0);
		var body = part("catBody", go.transform, new[] { typeof(BoxCollider), typeof(TriggerCatBoddyCollider) }).GetComponent<BoxCollider>();
		body.size = new Vector3(40, 40, 40); body.center = new Vector3(0, 20, 0); body.isTrigger = true;
		part("pointBullet", go.transform, new Type[0]).transform.localPosition = new Vector3(0, 20, 0);
		var cat = go.AddComponent<T>();
		cat.startInGame = placed;
		cat.shadow = part("shadow", go.transform, new Type[0]);
		cat.helperCircle = part("helperCircle", go.transform, new Type[0]);
		cat.helperCircle.SetActive(false);
		cat.deadParticles = Prefab("deadCat");
		if (cat is LoveCatController love) { love.sleepEffect = part("sleepEffect", go.transform, new Type[0]); love.sleepEffect.SetActive(false); }
		if (cat is BombCatController bomb) bomb.bombCatEffect = Prefab("bombEffect");
		if (cat is DuplicatorCatController duplicator) duplicator.duplicatedCat = Cat<DuplicatedCatController>(0, 0, false).gameObject;
		go.transform.position = new Vector3(x, y, -20);
		return cat;
	}

	/// <summary>A brick (or a plain falling object) at (x, y) that falls down to yMax when clicked, with its icon and dust cloud.</summary>
	public static GameObject Faller(bool brick, float x, float y, float yMax)
	{
		var go = Make(brick ? "Brick" : "FallObject", null, typeof(MeshRenderer));
		go.transform.position = new Vector3(x, y, -20);
		if (brick)
		{
			var b = go.AddComponent<Brick>();
			b.ObjectToFall = Make("brickObject");
			b.ObjectToFall.transform.position = go.transform.position;
			b.Speed = 100; b.YMax = yMax; b.ZPosition = -20; b.DelayParticle = 0.5f;
			b.InteractiveIcon = Make("icon"); b.ParticleCloud = Prefab("dustCloud");
		}
		else
		{
			var f = go.AddComponent<FallObject>();
			f.Speed = 100; f.YMax = yMax; f.ZPosition = -20; f.DelayParticle = 0.5f;
			f.InteractiveIcon = Make("icon"); f.ParticleCloud = Prefab("dustCloud");
		}
		return go;
	}
}
