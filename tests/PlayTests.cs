/*
 * Drives gameplay scenes built by Scene.Play, advancing time with Host.Run and giving input
 * through Scene.Drag, Scene.Release, touches and mouse presses. Cats wait in a machine and are
 * dragged in GUI camera space. They are then clamped and dropped into the world seen by the main
 * camera, where they fall, land and pounce on or fall onto sims. Infected sims turn zombie and
 * release coins. Positions pass between the two cameras through screen space, so the expected
 * values follow the world size of one pixel, 2 * orthographicSize / Screen.height.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Play: the cat machines, drag and drop, falling cats, infection and coins, then the rules they rest on.
public class PlayTests
{
	// Where a cat dropped high lands: ClampPosition keeps the drop point 10 screen pixels above the
	// floor's top (GreenFloor's y -23.36 + heightFloor 180), and the cat aims 10 units below it.
	static float DropY { get { return 156.64f + 10 * 2 * Camera.main.orthographicSize / Screen.height - 10; } }

	[Fact]
	public void TheCampaignMachineLoadsTheLevelCatsAndBringsTheNextOneWithItsHint()
	{
		// Scene.Play receives the level's cat order: base, love, bomb.
		Scene.Play(GameManager.Cats.TypeCat.BASE_CAT, GameManager.Cats.TypeCat.LOVE_CAT, GameManager.Cats.TypeCat.BOMB_CAT);
		var machine = Scene.Machine();
		var helper = machine.GetComponent<CatHelper>();
		// After 0.3 seconds the base cat sits at the drag point out of the tube, and love and bomb
		// wait in tube points 0 and 1. Only the first of six hints is shown.
		Host.Run(0.3f);
		var first = machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>();
		Assert.IsType<DroppableBaseCat>(first);
		Assert.False(first.isInTube);
		Assert.IsType<DroppableLoveCat>(machine.tubePoints[0].GetChild(0).GetComponent<DroppableBaseCat>());
		Assert.True(machine.tubePoints[1].GetChild(0).GetComponent<DroppableBombCat>().isInTube);
		Assert.Equal(new[] { true, false, false, false, false, false }, helper.tutorials.Select(t => t.activeSelf));

		// Destroying the dragged cat and calling MoveNextCat shifts the queue by one: love reaches
		// the drag point, bomb moves to tube point 0 and the second hint shows.
		Object.Destroy(first.gameObject);
		machine.MoveNextCat();
		Host.Run(0.6f);
		var next = machine.dragPoint.GetChild(0).GetComponent<DroppableLoveCat>();
		Assert.False(next.isInTube);
		Assert.IsType<DroppableBombCat>(machine.tubePoints[0].GetChild(0).GetComponent<DroppableBaseCat>());
		Assert.Equal(new[] { false, true, false, false, false, false }, helper.tutorials.Select(t => t.activeSelf));
	}

	[Fact]
	public void TheArcadeMachineMakesAColumnPerCountedTypeAndLowersItsCountAtEachDrop()
	{
		var manager = Scene.Play();
		// Counts of 1 base, 3 love and 2 duplicator give one column each, with its count shown as
		// text.
		manager.SettingCats.BaseCat = 1;
		manager.SettingCats.LoveCat = 3;
		manager.SettingCats.DuplicatorCat = 2;
		var machine = Scene.ArcadeMachine();
		Host.Run(1f);
		var baseCat = machine.catList[0].GetComponentInChildren<DroppableBaseCat>();
		var loveCat = machine.catList[1].GetComponentInChildren<DroppableLoveCat>();
		Assert.IsType<DroppableBaseCat>(baseCat);
		Assert.Equal(new[] { "1", "3", "2" }, machine.textCountCatList.Take(3).Select(t => t.text));
		Assert.Equal(new[] { true, true, false }, machine.catListForniture.Skip(4).Take(3).Select(p => p.activeSelf));
		Assert.False(machine.catListForniture[0].activeSelf);

		// Each drop lowers that column's count. Love going from 3 to 2 keeps its cat active for
		// the next drop, while base going from 1 to 0 deactivates its cat.
		Scene.Drag(loveCat, Vector3.zero);
		Scene.Release(loveCat);
		Assert.Equal("2", machine.textCountCatList[1].text);
		Assert.True(loveCat.gameObject.activeSelf);
		Scene.Drag(baseCat, Vector3.zero);
		Scene.Release(baseCat);
		Assert.Equal("0", machine.textCountCatList[0].text);
		Assert.False(baseCat.gameObject.activeSelf);
	}

	[Fact]
	public void DraggingACatShowsTheFloorAndReleasingItDropsTheCatOnTheClampedPoint()
	{
		Scene.Play(GameManager.Cats.TypeCat.BASE_CAT, GameManager.Cats.TypeCat.LOVE_CAT);
		var machine = Scene.Machine();
		Host.Run(1f);
		var cat = machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>();
		// Dragging 300 units up sets the static IS_DRAGGING and shows the drag icon helper and the
		// shared greenFloor.
		Scene.Drag(cat, new Vector3(0, 300, 0));
		Assert.True(DroppableBaseCat.IS_DRAGGING);
		Assert.True(machine.dragCatIconHelper.activeSelf);
		Assert.True(DroppableBaseCat.greenFloor.activeSelf);

		// Release spawns a CatController 40 units above the top edge of the main camera view,
		// aiming at the camera's x and at DropY, with a direction of -1 or 1. Dragging and the
		// floor both switch off.
		Scene.Release(cat);
		var dropped = Object.FindObjectOfType<CatController>();
		var camera = Camera.main.transform.position;
		Assert.Equal(camera.y + Camera.main.orthographicSize + 40, dropped.transform.position.y, 2);
		Assert.Equal(camera.x, dropped.targetPosition.x, 2);
		Assert.Equal(DropY, dropped.targetPosition.y, 2);
		Assert.Contains(dropped.dir, new[] { -1, 1 });
		Assert.False(DroppableBaseCat.IS_DRAGGING);
		Assert.False(DroppableBaseCat.greenFloor.activeSelf);
		// 0.4 seconds later the love cat has reached the drag point.
		Host.Run(0.4f);
		Assert.IsType<DroppableLoveCat>(machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>());
	}

	[Theory]
	[InlineData(GameManager.Cats.TypeCat.LOVE_CAT, "loveArrows", 1)]
	[InlineData(GameManager.Cats.TypeCat.BOMB_CAT, "explosion", 1)]
	[InlineData(GameManager.Cats.TypeCat.TRIPLE_CAT, "catLeft", 3)]
	[InlineData(GameManager.Cats.TypeCat.SPEED_CAT, null, 1)]
	public void TheOtherDroppablesShowTheirPreviewWhileDraggedAndDropTheirCats(GameManager.Cats.TypeCat type, string preview, int cats)
	{
		// Love, bomb and triple show their child preview while dragged, and speed has none to
		// check. Triple drops three CatControllers and the rest one each, all aiming at DropY.
		Scene.Play(type);
		var machine = Scene.Machine();
		Host.Run(1f);
		var cat = machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>();
		Scene.Drag(cat, new Vector3(0, 300, 0));
		if (preview != null) Assert.True(cat.transform.Find(preview).gameObject.activeSelf);
		Scene.Release(cat);
		var dropped = Object.FindObjectsOfType(typeof(CatController)).Cast<CatController>();
		Assert.Equal(cats, dropped.Count());
		Assert.All(dropped, c => Assert.Equal(DropY, c.targetPosition.y, 2));
		Assert.False(DroppableBaseCat.IS_DRAGGING);
	}

	[Fact]
	public void InHelpModeTheDotsShowUnderTheDraggedCatAndMarkTheSimItWouldHit()
	{
		Scene.Play();
		// Two tries are stored before the sim, the machine and the falling dots are built.
		PlayerPrefs.SetInt("tries", 2);
		var sim = Scene.Infectable(-200);
		var machine = Scene.Machine();
		var dots = Scene.FallingDots();
		Host.Run(1f);
		var node = dots.nodes[0];
		Assert.False(node.renderer.enabled);
		// The sim's world position is mapped through the main camera to screen and back out
		// through the GUI camera, giving a drag point over the sim.
		var overSim = GUICamera.instanceCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(sim.transform.position));
		Scene.Drag(machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>(), overSim);
		Host.Step();
		// One step after the drag the first dot is drawn, hitSim is set and the dot takes the
		// tutorial_hit sprite.
		Assert.True(node.renderer.enabled);
		Assert.True(dots.hitSim);
		Assert.Equal("tutorial_hit", node.GetComponent<tk2dSprite>().spriteName);
	}

	[Fact]
	public void ACatWithNoSimInReachTakesTurnsToIdleSitAndPatrol()
	{
		Scene.Play();
		var cat = Scene.Cat<CatController>(-300, 100);
		// With the rare-idle delay cut to 0.2, the cat has to wander more than 100 units from x
		// -300 before Scene.Until reaches its limit of 30.
		cat.delayBetweenRareIdle = 0.2f;

		Assert.True(Scene.Until(() => Mathf.Abs(cat.transform.position.x + 300) > 100, 30));
	}

	[Fact]
	public void ADroppedCatLandsThenPouncesOnACleanSimNearbyAndRidesIt()
	{
		var manager = Scene.Play();
		var sim = Scene.Infectable(60);
		Host.Step();
		var cat = Scene.FallingCat(0, 14);
		// Within a second the cat lands and joins ListCatsFloor. By 2.5 seconds it targets the sim
		// 60 units away, inside the 80 reach. Half a second later it infects it, turns ZOMBIE and
		// rides 100 units above it through CatAttacher.
		Host.Run(1f);
		Assert.Equal((int)CatController.State.LAND, cat.currentState);
		Assert.True(manager.SettingCats.ListCatsFloor.Contains(cat.transform));
		Host.Run(1.5f);
		Assert.Equal(sim.gameObject, cat.targetSim);
		Host.Run(0.5f);
		Assert.Equal(SimController.State.INFECT_CAT, sim.Stats.CurrentState);
		Assert.Equal((int)CatController.State.ZOMBIE, cat.currentState);
		Assert.Equal(cat.gameObject, sim.GetComponent<CatAttacher>().cat);
		Assert.Equal(sim.transform.position + Vector3.up * 100, cat.transform.position);
	}

	[Fact]
	public void AShieldAbsorbsOneFallingCatAndTheNextOneInfects()
	{
		Scene.Play();
		var sim = Scene.Infectable(0);
		sim.Stats.HasShield = true;
		Host.Step();
		// The first cat to hit a shielded sim is destroyed and removes the shield, leaving the sim
		// in C_IDLE. The second cat infects it.
		var first = Scene.FallingCat(0, 0);
		Host.Run(1f);
		Assert.True(first == null);
		Assert.False(sim.Stats.HasShield);
		Assert.Equal(SimController.State.C_IDLE, sim.Stats.CurrentState);
		Scene.FallingCat(0, 0);
		Host.Run(1f);
		Assert.Equal(SimController.State.INFECT_CAT, sim.Stats.CurrentState);
	}

	[Fact]
	public void AnOpenCrackUnderAFallingCatDropsItOneFloor()
	{
		var manager = Scene.Play();
		manager.SetupInitLevel.VariousHeights = true;
		Scene.Crack(0, 420);
		Host.Step();
		var cat = Scene.FallingCat(0, 400, 900);
		Host.Run(1f);
		// The crack drops the cat to floor 0, with its target at 400 - 10 - 325 = 65. A second
		// later it has landed between 65 and 75.
		Assert.Equal(0, cat.floor);
		Assert.Equal(400 - 10 - 325, cat.targetPosition.y);
		Host.Run(1f);
		Assert.Equal((int)CatController.State.LAND, cat.currentState);
		Assert.InRange(cat.transform.position.y, 65, 75);
	}

	[Fact]
	public void ACatBeyondTheCameraLimitsIsDestroyed()
	{
		Scene.Play();
		Host.Step();
		// A cat at maxX + 170 survives a step and one at maxX + 180 is destroyed, so the cut-off
		// lies between those offsets.
		var inside = Scene.FallingCat(CameraController.maxX + 170, 0);
		var outside = Scene.FallingCat(CameraController.maxX + 180, 0);
		Host.Step();
		Assert.True(inside != null);
		Assert.True(outside == null);
	}

	[Fact]
	public void ACatFallingOnASimInfectsItAndTheSimTurnsZombieWithThreeCoins()
	{
		var manager = Scene.Play();
		var sim = Scene.Infectable(0);
		Host.Step();
		var cat = Scene.FallingCat(0, 0);
		// A cat falling on the sim infects it at once. Three seconds later the sim hunts as a
		// zombie, NumberInfected is 1, three Coins exist and the cat has left ListCatsFloor.
		Host.Run(1f);
		Assert.Equal(SimController.State.INFECT_CAT, sim.Stats.CurrentState);
		Assert.Equal(cat.gameObject, sim.GetComponent<CatAttacher>().cat);
		Assert.True(manager.SettingCats.ListCatsFloor.Contains(cat.transform));
		Host.Run(3f);
		Assert.Equal(SimController.State.Z_HUNT, sim.Stats.CurrentState);
		Assert.Equal(1, manager.NumberInfected);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Coin)).Length);
		Assert.False(manager.SettingCats.ListCatsFloor.Contains(cat.transform));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ATapNearACoinCollectsItAfterHalfASecondAndAnUntappedCoinBreaks(bool touch)
	{
		var manager = Scene.Play();
		Host.Step();
		var tapped = Scene.Spawn<Coin>(Scene.CoinPrefab<Coin>(), -300, 100);
		var left = Scene.Spawn<Coin>(Scene.CoinPrefab<Coin>(), 300, 100);
		Host.Run(0.2f);
		// The tap lands 50 units right of the coin and still collects it. A touch Began and a left
		// mouse press are checked as the two ways in.
		Vector2 at = Camera.main.WorldToScreenPoint(tapped.transform.position + Vector3.right * 50);
		if (touch) Host.Touches(new Touch { position = at, phase = TouchPhase.Began });
		else { Host.Mouse(at); Host.MouseButton(0, true); }
		Host.Step();
		// Input is cleared right after the tap step so later frames do not see it again.
		Host.Touches();
		Host.MouseButton(0, false);
		// The tapped coin moves under CoinGUI and leaves listCoins at once. LevelCoins rises to 1
		// only when the coin is destroyed, between 1 and 2 seconds later.
		Assert.Same(CoinGUI.instance, tapped.transform.parent);
		Assert.False(CoinGUI.listCoins.Contains(tapped.transform));
		Host.Run(1f);
		Assert.Equal(0, manager.GameStats.LevelCoins);
		Host.Run(1f);
		Assert.True(tapped == null);
		Assert.Equal(1, manager.GameStats.LevelCoins);
		// The untapped coin is gone two seconds on, and LevelCoins stays 1, so a broken coin adds
		// nothing.
		Host.Run(2f);
		Assert.True(left == null);
		Assert.Equal(6, Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == "shinyEffectPrefab02(Clone)"));
		Assert.Equal(1, manager.GameStats.LevelCoins);
	}

	[Fact]
	public void BirdsFlyInAndAHitBirdBurstsIntoFeathersAndTwoCityCoins()
	{
		Scene.Play();
		Scene.Add<BirdsSpawner>("BirdsSpawner").birdsPrefab = new[] { Scene.BirdPrefab() };
		// No bird exists at 4.9 seconds, and by 5.1 one appears outside the camera limits. The
		// next step moves it toward x 0.
		Host.Run(4.9f);
		Assert.True(Object.FindObjectOfType<Bird>() == null);
		Host.Run(0.2f);
		var bird = Object.FindObjectOfType<Bird>();
		float x = bird.transform.position.x;
		Assert.True(x < CameraController.minX || x > CameraController.maxX);
		Host.Step();
		Assert.True(Mathf.Abs(bird.transform.position.x) < Mathf.Abs(x));

		// OnTouch plays explode. After 0.6 seconds the bird is gone, leaving four Feathers and two
		// CoinInteractiveCity coins, both listed in CoinGUI.listCoins.
		bird.SendMessage("OnTouch");
		Assert.Equal("explode", bird.GetComponentInChildren<SkeletonAnimation>().animationName);
		Host.Run(0.6f);
		Assert.True(bird == null);
		Assert.Equal(4, Object.FindObjectsOfType(typeof(Feather)).Length);
		var coins = Object.FindObjectsOfType(typeof(CoinInteractiveCity));
		Assert.Equal(2, coins.Length);
		Assert.All(coins, c => Assert.True(CoinGUI.listCoins.Contains(((Component)c).transform)));
	}

	// The drop point of a dragged cat (GUI camera) is clamped to the floor band and the camera
	// limits of the level (main camera), with margins counted in screen pixels: 15 from the sides,
	// 20 above the floor. NaN: that coordinate stays where the cat was dragged.
	[Theory]
	[InlineData(-500, -300, -967f, 15, float.NaN, 0)]
	[InlineData(500, -300, 967f, -15, float.NaN, 0)]
	[InlineData(0, -380, float.NaN, 0, -23.36f, 20)]
	[InlineData(0, -300, float.NaN, 0, float.NaN, 0)]
	public void ClampPositionKeepsTheDropPointOnTheFloorWithinTheLimits(float guiX, float guiY, float edgeX, float pixelsX, float edgeY, float pixelsY)
	{
		Scene.Play();
		var machine = Scene.Machine();
		Host.Run(1f);
		Scene.Drag(machine.dragPoint.GetChild(0).GetComponent<DroppableBaseCat>(), new Vector3(guiX, guiY, 0));
		// currentPosition and the raw drag point are both mapped GUI to screen to main camera
		// world, so they compare in level units.
		Vector3 drop = Camera.main.ScreenToWorldPoint(GUICamera.instanceCamera.WorldToScreenPoint(DroppableBaseCat.currentPosition));
		Vector3 dragged = Camera.main.ScreenToWorldPoint(GUICamera.instanceCamera.WorldToScreenPoint(new Vector3(guiX, guiY, 0)));
		// World size of one screen pixel; e.g. size 360 on a 720 high screen gives 1, so the left
		// case expects -967 + 15 = -952.
		float pixel = 2 * Camera.main.orthographicSize / Screen.height;
		Assert.Equal(float.IsNaN(edgeX) ? dragged.x : edgeX + pixelsX * pixel, drop.x, 1);
		Assert.Equal(float.IsNaN(edgeY) ? dragged.y : edgeY + pixelsY * pixel, drop.y, 1);
	}

	// A landed cat takes the nearest clean sim closer than distanceAttack (80); a sim another cat is
	// already infecting is not clean. chosen: 0 none, 1 the near sim, 2 the far one.
	[Theory]
	[InlineData(-40, false, 70, 1)]
	[InlineData(-40, true, 70, 2)]
	[InlineData(90, false, 120, 0)]
	public void LookForSimTakesTheNearestCleanSimWithinReach(float nearX, bool nearInfecting, float farX, int chosen)
	{
		Scene.Play();
		var near = Scene.Infectable(nearX);
		var far = Scene.Infectable(farX);
		Host.Step();
		// A sim marked IsInfecting no longer counts as clean. So with the near one busy, the cat
		// takes the far sim at 70, which is still within 80. At 90 and 120 both sims are out of
		// reach.
		near.Stats.IsInfecting = nearInfecting;
		var cat = Scene.FallingCat(0, 14);
		Host.Run(2.5f);
		Assert.Equal(new[] { null, near.gameObject, far.gameObject }[chosen], cat.targetSim);
	}
}
