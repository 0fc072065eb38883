/*
 * Runs whole-level scenarios through the Scene builders and the Host clock, then checks sim
 * states, counters, animations and the camera. Each test starts its own level with Street and
 * places sims, officers, cats, cracks and triggers at world coordinates. It then advances time
 * with Host.Step, Host.Run or Scene.Until before asserting. Scene.Until results are always
 * asserted true, so a condition that never arrives fails the test. Fields on placed objects are
 * set before the first step, so they apply from the start.
 */
using UnityEngine;
using Xunit;
using S = SimController.State;
using D = SimController.DirectionType;
using Skin = SimController.Skin;

public class WorldTests
{
	/// <summary>A level in play (Scene.Play), with floors of several heights or one.</summary>
	static GameManager Street(bool variousHeights = false)
	{
		var manager = Scene.Play();
		// VariousHeights is set after Scene.Play returns. Tests that use an upper floor at y 400
		// pass true.
		manager.SetupInitLevel.VariousHeights = variousHeights;
		return manager;
	}

	[Fact]
	public void CiviliansPatrolAndFleeFromAZombieAheadIntoABin()
	{
		var manager = Street();
		// The walker patrols 60 units from x 400 and waits 0.3 s at each end. It is only a
		// bystander to the flight.
		var walker = Scene.Person(400, 100, S.C_PATROL_DISTANCE);
		walker.SetupSimPatrol.DistancePatrol = 60;
		walker.SetupSimPatrol.TimeWaitPatrol = 0.3f;
		// The civilian faces left toward the idle zombie at -100, and the bin at 200 lies on the
		// side it will flee to.
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT, Skin.BUSINESS_SKIN);
		Scene.Person(-100, 100, S.Z_IDLE, D.LEFT);
		var bin = Scene.Trigger<Bin>(200, 100);
		bin.NameAnim = "eat";
		var binAnimation = Scene.Add<SkeletonAnimation>("binAnimation", bin.transform);

		// After one step the civilian is expected to have seen the zombie, switched to C_WARN and
		// turned right, away from it.
		Host.Step();
		Assert.Equal(S.C_WARN, civil.Stats.CurrentState);
		Assert.Equal(D.RIGHT, civil.Stats.Direction);
		Host.Run(1.5f);
		Assert.Equal(D.LEFT, walker.Stats.Direction);
		// A 60-unit patrol from 400 keeps x within 400..461, which leaves one unit of slack. After
		// 1.5 s the walker is expected on its way back, facing left.
		Assert.InRange(walker.transform.position.x, 400, 461);
		// Fleeing into the bin leaves the civilian inactive and outside the scenery. It counts as
		// one lost sim, and the bin plays the "eat" animation set above.
		Assert.Equal(S.INACTIVE, civil.Stats.CurrentState);
		Assert.True(civil.Stats.OutsideScenery);
		Assert.Equal(1, manager.NumberLostSims);
		Assert.Equal("eat", binAnimation.animationName);
	}

	[Theory]
	[InlineData(150, 1)]
	[InlineData(-400, 0)]
	public void AFleeingCivilianTakesAnExitCrackAheadOnItsFloor(float crackX, int lost)
	{
		var manager = Street(variousHeights: true);
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT, Skin.GEEK_SKIN);
		Scene.Person(-100, 100, S.Z_IDLE, D.LEFT);
		var exit = Scene.Crack(crackX, 40, Crack.TCrack.EXIT_CRACK);
		exit.OffsetUpHeight = 30;
		exit.OffsetDownHeight = -30;
		exit.TransformExit = exit.transform;

		Host.Run(3f);
		Assert.Equal(lost, manager.NumberLostSims);
		Assert.Equal(lost == 1 ? S.SIM_FALL : S.C_WARN, civil.Stats.CurrentState);
	}

	[Theory]
	[InlineData(S.C_WARN)]
	[InlineData(S.C_PATROL_DISTANCE)]
	[InlineData(S.Z_HUNT)]
	public void AWallTurnsBackASimWalkingIntoIt(S state)
	{
		Street();
		// With a 300-unit patrol the sim would pass x 100 without the wall. The three states show
		// that a fleeing, a patrolling and a hunting sim are all turned back alike.
		var sim = Scene.Person(0, 100, state);
		sim.SetupSimPatrol.DistancePatrol = 300;
		sim.SetupSimPatrol.TimeWaitPatrol = 0.2f;
		Scene.Trigger<wall>(100, 100);

		Host.Run(1.5f);
		Assert.Equal(D.LEFT, sim.Stats.Direction);
		// After 1.5 s the sim should face left and be well short of the wall, below x 80.
		Assert.True(sim.transform.position.x < 80);
	}

	[Fact]
	public void APatrolStartingLeftThatHitsAWallWalksBackOnlyTheRestOfItsLeg()
	{
		Street();
		var sim = Scene.Person(0, 100, S.C_PATROL_DISTANCE);
		// A negative distance makes the first leg head left, toward the wall at -60.
		sim.SetupSimPatrol.DistancePatrol = -100;
		sim.SetupSimPatrol.TimeWaitPatrol = 0.2f;
		Scene.Trigger<wall>(-60, 100);

		float right = 0;
		// The loop keeps the furthest x reached to the right over 150 steps. The test expects that
		// peak to lie between 20 and 60.
		for (int i = 0; i < 150; i++) { Host.Step(); right = Mathf.Max(right, sim.transform.position.x); }
		Assert.InRange(right, 20, 60);
	}

	[Fact]
	public void APatrolWithNoDistanceAndNoWaitStandsIdle()
	{
		Street();
		var sim = Scene.Person(0, 100, S.C_IDLE);
		sim.SetupSimPatrol.DistancePatrol = 0;
		sim.SetupSimPatrol.TimeWaitPatrol = 0;
		Host.Step();

		// With zero distance and zero wait, patrolling should fall back to C_IDLE within a single
		// step. The FSM's state id is compared as an int.
		sim.ChangeState(S.C_PATROL_DISTANCE);
		Host.Step();
		Assert.Equal((int)S.C_IDLE, sim.FSMSim.CurrentStateID);
		// Besides the state, the sim must be flagged idle, have zero speed and play "idle".
		Assert.True(sim.Stats.Idle);
		Assert.Equal(0, sim.Stats.SpeedMovement);
		Assert.Equal("idle", sim.GetComponent<SkeletonAnimation>().animationName);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ABarrierSendsASimOverItThroughBothTargetsOrLetsItWalkOnWhenOneIsMissing(bool bothTargets)
	{
		Street();
		var sim = Scene.Person(0, 100, S.C_PATROL_DISTANCE);
		sim.SetupSimPatrol.DistancePatrol = 400;
		// Both targets sit at y 160. Only the left one is always present, and each gets a
		// MeshRenderer before the first step.
		var barrier = Scene.Trigger<Barrier>(100, 100, 80);
		barrier.TargetLeft = Scene.Trigger<TargetBarrier>(90, 160, 10, 10).gameObject;
		barrier.TargetLeft.AddComponent<MeshRenderer>();
		if (bothTargets)
		{
			barrier.TargetRight = Scene.Trigger<TargetBarrier>(150, 160, 10, 10).gameObject;
			barrier.TargetRight.AddComponent<MeshRenderer>();
		}

		Host.Run(3f);
		Assert.Equal(bothTargets, sim.SetupBarrierSim.IsReachSecondTargetBar);
		Assert.False(sim.SetupBarrierSim.IsSimCrossBar);
		// With both targets the sim is expected to end above y 150, on top of the barrier. With
		// one missing it should simply walk on past x 150.
		Assert.True(bothTargets ? sim.transform.position.y > 150 : sim.transform.position.x > 150);
	}

	[Fact]
	public void ASimWalkingOutOfTheBunkerFallsAFloorAndDies()
	{
		var manager = Street(variousHeights: true);
		// The sim starts on the upper floor at y 400 and patrols right into the OutsideBunker
		// trigger at x 100.
		var sim = Scene.Person(0, 400, S.C_PATROL_DISTANCE);
		sim.SetupSimPatrol.DistancePatrol = 400;
		Scene.Trigger<OutsideBunker>(100, 400);

		Assert.True(Scene.Until(() => sim.Stats.CurrentState == S.Z_DEATH));
		// The death happens below y 100, after the drop. The death count is only expected 1.1 s
		// later.
		Assert.True(sim.transform.position.y < 100);
		Host.Run(1.1f);
		Assert.Equal(1, manager.NumberDeathZombies);
	}

	[Fact]
	public void AnOfficerSpotsAZombieAndShootsItOffItsVictim()
	{
		Street();
		// The officer is at -150 facing right, with the civilian at 0 and the hunting zombie at 60
		// facing the civilian.
		var officer = Scene.Officer(-150, 100, SimController.TOfficer.OFFICER_COMMON, D.RIGHT);
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT);
		var zombie = Scene.Person(60, 100, S.Z_HUNT, D.LEFT);

		Assert.True(Scene.Until(() => officer.Stats.CurrentState == S.C_ALERT));
		Assert.Same(zombie, officer.Stats.SimZombie);
		Assert.True(Scene.Until(() => officer.Stats.CurrentState == S.C_SHOOT));
		// The shot should leave the zombie at one life and in Z_HURT. The civilian is freed before
		// infection begins, so no infected bar was created.
		Assert.True(Scene.Until(() => zombie.Stats.Lives == 1, 2));
		Assert.Equal((int)S.Z_HURT, zombie.FSMSim.CurrentStateID);
		Assert.Equal(S.C_IDLE, civil.Stats.CurrentState);
		Assert.False(civil.Stats.IsInfecting);
		Assert.False(civil.SetupBarInfectedSim.IsInstanceInfectedBar);
	}

	[Fact]
	public void AZombieChasesACivilianAheadAndInfectsItIntoANewZombie()
	{
		var manager = Street();
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT);
		var zombie = Scene.Person(140, 100, S.Z_HUNT, D.LEFT);

		// The zombie at 140 faces left and should lock onto the civilian at 0 within one step.
		Host.Step();
		Assert.Equal(S.Z_CHASE, zombie.Stats.CurrentState);
		Assert.Same(civil, zombie.Stats.SimChase);
		Assert.True(Scene.Until(() => zombie.Stats.CurrentState == S.Z_ATTACK, 1));
		Assert.Equal(S.INFECT_ZOMBIE, civil.Stats.CurrentState);
		Assert.True(Scene.Until(() => civil.Stats.Infected, 3));
		Assert.Equal(S.Z_HUNT, civil.Stats.CurrentState);
		// The expected count of 2 is the original zombie plus the converted civilian.
		Assert.Equal(2, manager.NumberInfected);
	}

	[Fact]
	public void AZombieShotAtItsLastLifeDiesInACloudAndTheOfficerStandsDown()
	{
		var manager = Street();
		var officer = Scene.Officer(0, 100, SimController.TOfficer.OFFICER_COMMON, D.RIGHT);
		// The wider search distance lets the officer reach the zombie at 150. Setting Lives to 2
		// means two hits are needed.
		officer.SetupPolyEnforce.DistanceSearch = 400;
		var zombie = Scene.Person(150, 100, S.Z_IDLE, D.RIGHT);
		zombie.Stats.Lives = 2;

		Assert.True(Scene.Until(() => zombie.Stats.Lives == 0, 5));
		// One more step passes before the FSM is expected to report Z_HURT for the final hit.
		Host.Step();
		Assert.Equal((int)S.Z_HURT, zombie.FSMSim.CurrentStateID);
		Assert.True(Scene.Until(() => zombie.Stats.CurrentState == S.Z_DEATH, 1));
		// The infected count drops to 0 once the only zombie dies.
		Assert.Equal(0, manager.NumberInfected);
		Host.Step();
		// The cloud clone exists one step after the death and is gone 1.1 s later, when the death
		// is counted and the officer is idle again.
		Assert.NotNull(GameObject.Find("zombieCloud(Clone)"));
		Host.Run(1.1f);
		Assert.Null(GameObject.Find("zombieCloud(Clone)"));
		Assert.Equal(1, manager.NumberDeathZombies);
		Assert.Equal(S.C_IDLE, officer.Stats.CurrentState);
	}

	[Fact]
	public void ASpecialOfficerShootsACatDead()
	{
		var manager = Street();
		var officer = Scene.Officer(0, 100, SimController.TOfficer.OFFICER_SPECIAL_ENFORCEMENT, D.RIGHT);
		var cat = Scene.Cat<CatController>(150, 100);

		Assert.True(Scene.Until(() => officer.Stats.CurrentState == S.C_ALERT));
		Assert.Same(cat.transform, officer.Stats.CatChasePoly);
		// Comparing with null uses Unity's overloaded equality, which is true once the cat's
		// object has been destroyed.
		Assert.True(Scene.Until(() => cat == null, 2));
		Assert.Equal(1, manager.SettingCats.NumberDeathCats);
		Assert.Null(officer.Stats.CatChasePoly);
	}

	[Fact]
	public void AnOfficerAlertedToBothAZombieAndACatFacesTheZombie()
	{
		Street();
		var officer = Scene.Officer(0, 100, SimController.TOfficer.OFFICER_SPECIAL_ENFORCEMENT, D.LEFT);
		var zombie = Scene.Person(300, 100, S.Z_IDLE, D.RIGHT);
		var cat = Scene.Cat<CatController>(-300, 100);
		Host.Step();

		// Both targets are assigned by hand before ChangeState, so the officer sees them at once.
		// The zombie is at +300 and the cat at -300. The officer faces left and must turn right
		// toward the zombie.
		officer.Stats.SimZombie = zombie;
		officer.Stats.CatChasePoly = cat.transform;
		officer.ChangeState(S.C_ALERT);
		Assert.Equal(D.RIGHT, officer.Stats.Direction);
	}

	[Fact]
	public void AFallingOfficerComesDownItsRopeAndBecomesACommonOne()
	{
		Street();
		// The falling officer starts INACTIVE.
		var officer = Scene.Officer(0, 100, SimController.TOfficer.OFFICER_FALL, D.RIGHT, S.INACTIVE);

		// At 0.5 s the rope is out and the officer is still inactive. By 1.1 s it is a common,
		// idle officer and the rope is gone.
		Host.Run(0.5f);
		Assert.NotNull(GameObject.Find("officerRope(Clone)"));
		Assert.Equal(S.INACTIVE, officer.Stats.CurrentState);
		Host.Run(0.6f);
		Assert.Equal(SimController.TOfficer.OFFICER_COMMON, officer.Stats.TypeOfficer);
		Assert.Equal(S.C_IDLE, officer.Stats.CurrentState);
		Assert.Null(GameObject.Find("officerRope(Clone)"));
	}

	[Theory]
	[InlineData(Crack.TCrack.SEWER_CRACK, 100, false, 1, S.SIM_FALL)]
	[InlineData(Crack.TCrack.TRAPDOOR_CRACK, 400, true, 0, S.C_IDLE)]
	public void ClickingASewerOrATrapdoorOpensItUnderASim(Crack.TCrack type, float y, bool variousHeights, int lost, S landed)
	{
		var manager = Street(variousHeights);
		var sim = Scene.Person(100, y, S.C_IDLE);
		var crack = Scene.Crack(100, y + 20, type);
		crack.OffsetUpHeight = 0;
		crack.OffsetDownHeight = -40;

		Host.Run(0.5f);
		Assert.Equal(S.C_IDLE, sim.Stats.CurrentState);
		// SendMessage calls OnItemClick the way a click would. The icon child is found by the
		// exact name "IntercativeIcon".
		crack.SendMessage("OnItemClick");
		Assert.Equal("activate", crack.transform.Find("IntercativeIcon").GetComponent<SkeletonAnimation>().animationName);
		Assert.True(Scene.Until(() => sim.Stats.CurrentState == S.SIM_FALL, 0.4f));
		Assert.True(crack.IsOpen);
		Host.Run(2.5f);
		Assert.Equal(landed, sim.Stats.CurrentState);
		Assert.Equal(0, sim.Stats.Number_Floor);
		Assert.Equal(lost, manager.NumberLostSims);
	}

	[Theory]
	[InlineData(Crack.TCrack.SEWER_CRACK, 150, 100, 200)]
	[InlineData(Crack.TCrack.SEWER_CRACK, 150, 60, 0)]
	[InlineData(Crack.TCrack.SEWER_CRACK, 100, 108, 0)]
	[InlineData(Crack.TCrack.AIR_CRACK, 100, 108, 325)]
	[InlineData(Crack.TCrack.HOLE_BUNKER_CRACK, 150, 60, 325)]
	public void AnOpenCrackDropsOnlySimsInsideItsBand(Crack.TCrack type, float crackY, float simY, float fall)
	{
		Street();
		var sim = Scene.Person(0, simY, S.C_IDLE);
		// StartOpen is set before the first step, so the crack is open from the start.
		Scene.Crack(0, crackY, type).StartOpen = true;

		Host.Run(0.1f);
		Assert.Equal(fall > 0 ? S.SIM_FALL : S.C_IDLE, sim.Stats.CurrentState);
		if (fall > 0) Assert.Equal(fall, sim.SetupSimFall.DistanceFall);
	}

	[Theory]
	[InlineData(false, false, S.STUNNED)]
	[InlineData(false, true, S.C_IDLE)]
	[InlineData(true, false, S.STUNNED)]
	public void AClickedBrickOrObjectFallsAndStunsTheSimItHitsUnlessAShieldTakesIt(bool brick, bool shield, S hit)
	{
		Street();
		// A 5-unit patrol with a 5 s wait keeps the sim close to x 0, under the faller.
		var sim = Scene.Person(0, 150, S.C_PATROL_DISTANCE);
		sim.SetupSimPatrol.DistancePatrol = 5;
		sim.SetupSimPatrol.TimeWaitPatrol = 5;
		sim.Stats.HasShield = shield;
		var faller = Scene.Faller(brick, 0, 400, 100);

		Host.Step();
		faller.SendMessage("OnItemClick");
		Host.Run(0.5f);
		Assert.Equal(hit, sim.Stats.CurrentState);
		// The shield is cleared in every case, whether or not it stopped the stun.
		Assert.False(sim.Stats.HasShield);
		Assert.NotNull(GameObject.Find("dustCloud(Clone)"));
		// After 0.5 s the faller is expected to be back above y 200, and a dust cloud is present.
		Assert.True(faller.transform.position.y > 200);
	}

	[Fact]
	public void TheCameraZoomsOutToShowTheLevelBetweenItsBoundaries()
	{
		Street();
		var camera = Camera.main.GetComponent<tk2dCamera>();

		Host.Step();
		// The camera's left and right edges are x minus and plus half the screen width. They must
		// cover -1000..1000.
		float x = camera.transform.position.x, half = camera.ScreenExtents.width / 2;
		Assert.True(x - half <= -1000 && 1000 <= x + half);
		Assert.Equal(1000 - 33 - 33 + 100, x + half, 2);
		Assert.Equal(CameraController.Instance.minZoom, camera.ZoomFactor);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ScrollingOrPinchingZoomsTheCameraInAndUnlocksDragging(bool pinch)
	{
		Street();
		var camera = Camera.main.GetComponent<tk2dCamera>();
		Host.Step();
		float zoom = camera.ZoomFactor;
		if (pinch)
		{
			// The two touches start 200 apart around x 500 and close to 50 apart.
			foreach (var (phase, apart) in new[] { (TouchPhase.Began, 100), (TouchPhase.Moved, 25), (TouchPhase.Ended, 25) })
			{
				Host.Touches(new Touch { position = new Vector2(500 - apart, 300), phase = phase }, new Touch { position = new Vector2(500 + apart, 300), phase = phase });
				Host.Step();
			}
			// Clearing the touches stops them from feeding later steps.
			Host.Touches();
		}
		else
		{
			Host.Axis("Mouse ScrollWheel", 1.5f);
			Host.Step();
			// The axis is reset so the scroll is not applied again.
			Host.Axis("Mouse ScrollWheel", 0);
		}
		Assert.True(camera.ZoomFactor > zoom + 0.15f);

		float x = camera.transform.position.x;
		Host.Mouse(new Vector3(500, 300, 0));
		Host.MouseButton(0, true);
		Host.Step();
		Host.Mouse(new Vector3(450, 300, 0));
		Host.Step();
		// After zooming in, dragging the mouse 50 px left should move the camera 50 units right,
		// to one decimal.
		Assert.Equal(x + 50, camera.transform.position.x, 1);
	}

	[Fact]
	public void WhenASimCrossesABoundaryTheLevelEndsAndTheCameraZoomsInOnIt()
	{
		var manager = Street();
		// The civilian starts at 1040, beyond the ±1000 span the camera test expects.
		var civil = Scene.Person(1040, 100, S.C_WARN);
		var camera = Camera.main.GetComponent<tk2dCamera>();

		Assert.True(Scene.Until(() => manager.GameStats.EndLevel, 0.5f));
		float zoom = camera.ZoomFactor;
		Host.Run(1f);
		// After 1 s the camera should sit within 50 units left of the civilian and be more zoomed
		// in. The lose panel is shown after another 1.1 s.
		Assert.InRange(camera.transform.position.x, civil.transform.position.x - 50, civil.transform.position.x);
		Assert.True(camera.ZoomFactor > zoom);
		Host.Run(1.1f);
		Assert.True(manager.SetupPrefabs.LosePanel.panel.activeSelf);
	}

	[Fact]
	public void AZombieFallingThroughACrackWhileAttackingLetsItsVictimGo()
	{
		Street();
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT);
		var zombie = Scene.Person(140, 100, S.Z_HUNT, D.LEFT);
		// The sewer at 65 lies between the civilian at 0 and the zombie at 140, where the zombie
		// stands while attacking.
		var sewer = Scene.Crack(65, 120, Crack.TCrack.SEWER_CRACK);

		Assert.True(Scene.Until(() => zombie.Stats.CurrentState == S.Z_ATTACK, 1));
		sewer.SendMessage("OnItemClick");
		Assert.True(Scene.Until(() => zombie.Stats.CurrentState == S.SIM_FALL, 0.5f));
		Assert.Equal(S.C_IDLE, civil.Stats.CurrentState);
		Assert.False(civil.Stats.IsInfecting);
		// The falling zombie must leave the civilian idle, not infecting, and drop its chase
		// target.
		Assert.Null(zombie.Stats.SimChase);
	}

	[Fact]
	public void AZombieFallingAFloorLandsIdleBelowAndIsNotLost()
	{
		var manager = Street(variousHeights: true);
		var zombie = Scene.Person(0, 400, S.Z_IDLE);
		// The hole opens right under the zombie on the upper floor. It should land idle on floor 0
		// without being counted lost.
		Scene.Crack(0, 400, Crack.TCrack.HOLE_BUNKER_CRACK);

		Assert.True(Scene.Until(() => zombie.Stats.CurrentState == S.SIM_FALL, 0.1f));
		Assert.True(Scene.Until(() => zombie.Stats.CurrentState != S.SIM_FALL, 3));
		Assert.Equal(S.Z_IDLE, zombie.Stats.CurrentState);
		Assert.Equal(0, zombie.Stats.Number_Floor);
		Assert.Equal(0, manager.NumberLostSims);
	}

	[Theory]
	[InlineData(S.C_ALERT, false, true)]
	[InlineData(S.C_ALERT, true, false)]
	[InlineData(S.C_IDLE, true, true)]
	[InlineData(S.Z_HUNT, false, false)]
	public void OnlyCiviliansCanBeStunnedAndAnAlertOneOnlyWhenNotBeingInfected(S state, bool infecting, bool stunned)
	{
		Street();
		var sim = Scene.Person(0, 100, state);
		sim.SetupPolyEnforce.TimeInAlertState = 1;
		Host.Step();
		sim.Stats.IsInfecting = infecting;
		// Stunned returns whether the stun took effect. An alert civilian is stunned only when not
		// infecting, an idle one even while infecting, and a zombie never.
		Assert.Equal(stunned, sim.Stunned());
		Assert.Equal(stunned ? S.STUNNED : state, sim.Stats.CurrentState);
	}

	[Fact]
	public void ACloserZombieTakesOverACivilianAndTheOtherGoesBackToHunting()
	{
		Street();
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT, Skin.MOBILE_SKIN);
		// The far zombie at 140 and the near one at -100 both hunt toward the civilian at 0.
		var far = Scene.Person(140, 100, S.Z_HUNT, D.LEFT);
		var near = Scene.Person(-100, 100, S.Z_HUNT, D.RIGHT);

		Host.Step();
		Assert.Same(near, civil.Stats.SimHunted);
		Assert.Same(civil, near.Stats.SimChase);
		Assert.Equal(S.Z_CHASE, near.Stats.CurrentState);
		Assert.Null(far.Stats.SimChase);
		Assert.Equal(S.Z_HUNT, far.Stats.CurrentState);
	}

	[Fact]
	public void AChasingZombieLetsGoOfACivilianThatFalls()
	{
		Street();
		var civil = Scene.Person(0, 100, S.C_IDLE, D.LEFT);
		var zombie = Scene.Person(150, 100, S.Z_HUNT, D.LEFT);
		// The sewer sits under the civilian at 0, not under the zombie.
		var sewer = Scene.Crack(0, 120, Crack.TCrack.SEWER_CRACK);

		Host.Step();
		Assert.Equal(S.Z_CHASE, zombie.Stats.CurrentState);
		sewer.SendMessage("OnItemClick");
		Assert.True(Scene.Until(() => civil.Stats.CurrentState == S.SIM_FALL, 0.5f));
		Host.Step();
		// Once its target falls, the zombie returns to Z_HUNT, and both links between the two are
		// cleared.
		Assert.Equal(S.Z_HUNT, zombie.Stats.CurrentState);
		Assert.Null(zombie.Stats.SimChase);
		Assert.Null(civil.Stats.SimHunted);
	}

	[Fact]
	public void ACommonOfficersBulletPassesThroughACat()
	{
		Street();
		Scene.Officer(0, 100, SimController.TOfficer.OFFICER_COMMON, D.RIGHT);
		// The cat at 100 stands between the common officer and the zombie at 180. The zombie
		// losing a life while the cat survives shows the bullet passed through.
		var cat = Scene.Cat<CatController>(100, 100);
		var zombie = Scene.Person(180, 100, S.Z_IDLE, D.RIGHT);

		Assert.True(Scene.Until(() => zombie.Stats.Lives == 1, 2));
		Assert.True(cat != null);
	}
}

