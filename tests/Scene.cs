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
		DroppableBaseCat.IS_DRAGGING = false;
		GameSettings.MuteMusic = false;
		GameSettings.isMuteSoundEffects = false;
		FB.Logout();
		Chartboost.CBBinding.cachedInterstitials.Clear();
		Chartboost.CBBinding.shownInterstitials.Clear();
		Chartboost.CBBinding.backPresses = 0;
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
	/// lose and pause panels, the main camera, the green floor, the GameManager object (GameManager,
	/// SoundManager, LoadScene) and the ninja power-up with its cat and shuriken prefabs, with that many cats in the machine's slots. The objects wake when the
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
		var ninja = Add<PowerUpNinja>("PowerUpNinja");
		ninja.catPrefab = Prefab("ninjaCat");
		ninja.shurikenPrefab = Prefab("shuriken", null, typeof(PU_ninjaCat_shuriken));
		ninja.shurikenPrefab.GetComponent<PU_ninjaCat_shuriken>().fx_shuriken = Prefab("fxShuriken");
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

	/// <summary>A music or sound toggle as the menus hold it: the component and its button sprite.</summary>
	public static ButtonMusicSoundEffect SoundButton(ButtonMusicSoundEffect.TypeButton type, bool isMainMenu, Camera guiCamera)
	{
		var button = Add<ButtonMusicSoundEffect>(type.ToString());
		button.TButton = type;
		button.IsMainMenu = isMainMenu;
		button.GuiCamera = guiCamera;
		button.SpriteButton = Add<tk2dSlicedSprite>("sprite", button.transform);
		return button;
	}

	/// <summary>
	/// The main menu scene: the GUI camera with the menu music, the big play button and the hidden
	/// loading screen, the music and sound toggles, the credits button, the hidden credits panel with
	/// its back button, and the Escape handler (returned; find the rest by name).
	/// </summary>
	public static MainMenuBack MainMenu()
	{
		Clean("MainMenu");
		var gui = Make("GUICamera", null, typeof(Camera), typeof(AudioSource));
		gui.GetComponent<AudioSource>().clip = new AudioClip();
		var loading = Make("loadingScreen", null, typeof(LoadingScreen));
		loading.SetActive(false);
		var big = Make("bigButton", null, typeof(Animation), typeof(BigButtonMainMenu)).GetComponent<BigButtonMainMenu>();
		big.loadingScreen = loading;
		SoundButton(ButtonMusicSoundEffect.TypeButton.MUSIC_BUTTON, true, gui.GetComponent<Camera>());
		SoundButton(ButtonMusicSoundEffect.TypeButton.SOUNDEFFECT_BUTTON, true, gui.GetComponent<Camera>());
		var back = Add<MainMenuBack>("mainMenuBack");
		back.creditPanel = Make("creditsPanel");
		Make("backButton", back.creditPanel.transform, typeof(BackButton));
		back.creditPanel.SetActive(false);
		Add<CreditButton>("creditButton").CreditPanel = back.creditPanel;
		return back;
	}

	/// <summary>
	/// The level-select scene: three world frames one step left of their places (world 1 needs 20
	/// stars, world 2 needs 40; world 0 is open), the select-world collider, the total-stars text,
	/// the hidden loading screen and the group of level buttons, each with its sprite, its stars
	/// (all three shown) and the stars' animation.
	/// </summary>
	public static SelectLevelFrameController WorldSelect(int buttons = 15)
	{
		Clean("SelectLevel");
		var loading = Make("loadingScreen", null, typeof(LoadingScreen));
		loading.SetActive(false);
		var select = Add<SelectLevelFrameController>("selectLevel");
		select.selectWorldCollider = Add<BoxCollider>("selectWorld");
		select.buttonsGroup = Make("buttonsGroup", null, typeof(Animation));
		select.frames = new FrameController[3];
		for (int w = 0; w < 3; w++)
		{
			var frame = select.frames[w] = Make("frame" + w, null, typeof(Animation), typeof(FrameController)).GetComponent<FrameController>();
			frame.IndexWorld = w;
			frame.positionScreen = 2 + w;
			frame.canBeLocked = frame.isLock = w > 0;
			frame.totalStarsNeeded = 20 * w;
			frame.lockContainter = Make("lock", frame.transform);
			frame.currentStarsText = Add<tk2dTextMesh>("stars", frame.transform);
		}
		var total = Add<SelectLevelTotalStar>("totalStars");
		total.currentStarsText = new[] { Add<tk2dTextMesh>("text", total.transform) };
		select.levelButtons = new ButtonLevel[buttons];
		for (int i = 0; i < buttons; i++)
		{
			var button = select.levelButtons[i] = Add<ButtonLevel>("level" + i, select.buttonsGroup.transform);
			Add<tk2dSlicedSprite>("sprite", button.transform);
			button.IndexButton = i;
			button.loadingScreen = loading;
			button.levelStars = Make("stars", button.transform, typeof(Animation));
			button.bronceStar = Make("bronze", button.levelStars.transform);
			button.silverStars = Make("silver", button.levelStars.transform);
			button.goldStars = Make("gold", button.levelStars.transform);
		}
		return select;
	}

	/// <summary>The paged level select: the three level groups, the title and the next and back arrows.</summary>
	public static ManageLevelSelect LevelPages()
	{
		Clean("SelectLevel");
		var manage = Add<ManageLevelSelect>("manageLevelSelect");
		manage.PreApocalypseLevels = Make("pre");
		manage.ApocalypseLevels = Make("apocalypse");
		manage.PostApocalypseLevels = Make("post");
		manage.Title = Add<tk2dTextMesh>("title");
		manage.ButtonNextLevels = Make("next", null, typeof(ButtonChangeLevels));
		manage.ButtonBackLevels = Make("back", null, typeof(ButtonChangeLevels));
		manage.ButtonNextLevels.GetComponent<ButtonChangeLevels>().ManageLS = manage;
		manage.ButtonNextLevels.GetComponent<ButtonChangeLevels>().IncreaseLevels = 1;
		manage.ButtonBackLevels.GetComponent<ButtonChangeLevels>().ManageLS = manage;
		manage.ButtonBackLevels.GetComponent<ButtonChangeLevels>().IncreaseLevels = -1;
		return manage;
	}

	/// <summary>
	/// A menu's screen set-up on a screen of that size: the GUI camera, an anchor scaled by
	/// GUIResolutionController ("anchor") and one by GUIResolutionMenus ("menus"), a text that may
	/// switch to its x2 font ("text") and the debug resolution text ("debug").
	/// </summary>
	public static void ScreenSetUp(int width, int height)
	{
		Clean();
		Screen.width = width; Screen.height = height;
		Make("GUICamera", null, typeof(Camera), typeof(tk2dCamera), typeof(GUICamera));
		Make("anchor", null, typeof(tk2dCameraAnchor), typeof(GUIResolutionController));
		Make("menus", null, typeof(tk2dCameraAnchor), typeof(GUIResolutionMenus));
		var text = Make("text", null, typeof(tk2dTextMesh), typeof(TextResolutionController));
		text.GetComponent<TextResolutionController>().font_x2 = Add<tk2dFontData>("font_x2");
		Make("debug", null, typeof(tk2dTextMesh), typeof(DebugScreenResolution));
	}

	/// <summary>A crack of that type at the level's origin (see Crack(x, y, type)).</summary>
	public static Crack Crack(Crack.TCrack type)
	{
		return Crack(0, 0, type);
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
		powerups.buttonNinja = Make("ninjaButton", powerups.powerupPanel.transform, typeof(BoxCollider), typeof(PowerupButton));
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

	/// <summary>A base cat's prefab as the machine drops it (see Cat), named so.</summary>
	public static GameObject CatPrefab(string name = "BaseCat")
	{
		var cat = Cat<CatController>(0, 0, false).gameObject;
		cat.name = name;
		return cat;
	}

	/// <summary>
	/// The level's cat machine (Machine) holding that many base cats, whose droppable drops the given
	/// cat prefab. The first cat waits at the drag point, the others in the tube.
	/// </summary>
	public static CatMachineControllerCampaign CatMachine(GameManager manager, int cats, GameObject cat)
	{
		var machine = Machine();
		machine.catTypePrefab.baseCat = DroppablePrefab<DroppableBaseCat>(cat);
		for (int i = 0; i < cats; i++) manager.SettingCats.CatCampaingLevel[i] = GameManager.Cats.TypeCat.BASE_CAT;
		return machine;
	}

	/// <summary>The cat at the machine's drag point (after the first frames).</summary>
	public static DroppableBaseCat DragPointCat(CatMachineControllerCampaign machine)
	{
		return machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>();
	}

	/// <summary>A finger holds the cat (the UI item sends OnDown) and drags it to that GUI position (a frame runs).</summary>
	public static void Drag(DroppableBaseCat cat, Vector3 to)
	{
		cat.SendMessage("OnDown");
		cat.GetComponent<tk2dUIDragItem>().isBtnActive = true;
		cat.transform.position = to;
		Host.Step();
	}

	/// <summary>The finger lets go of the cat (a frame runs).</summary>
	public static void Release(DroppableBaseCat cat)
	{
		cat.GetComponent<tk2dUIDragItem>().isBtnActive = false;
		Host.Step();
	}

	/// <summary>A finger drags the cat at the drag point to that GUI position and lets go (frames run).</summary>
	public static void Drop(CatMachineControllerCampaign machine, Vector3 to)
	{
		var cat = DragPointCat(machine);
		Drag(cat, cat.transform.position);
		cat.transform.position = to;
		Host.Step();
		Release(cat);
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

	/// <summary>Runs frames until the condition holds (true) or that much time has passed (false).</summary>
	public static bool Until(Func<bool> done, float seconds = 5)
	{
		for (float t = 0; t < seconds; t += 0.02f)
		{
			Host.Step();
			if (done()) return true;
		}
		return false;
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

	/// <summary>A copy of the prefab put in the level at (x, y), as the game's scripts spawn one.</summary>
	public static T Spawn<T>(GameObject prefab, float x, float y, float z = -20) where T : Component
	{
		return ((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity)).GetComponent<T>();
	}

	/// <summary>A cat (of the prefab given, a base cat if none) dropped as DroppableBaseCat.OnUpCat drops it: from the height given, falling to (x, y).</summary>
	public static CatController FallingCat(float x, float y, float from = 600, GameObject prefab = null)
	{
		var cat = Spawn<CatController>(prefab ?? CatPrefab(), x, from, -9);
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
		machine.catTypePrefab.duplicatorCat = DroppablePrefab<DroppableBaseCat>();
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
		go.transform.position = new Vector3(-400, -300, 0);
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
