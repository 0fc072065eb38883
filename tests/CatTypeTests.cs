/*
 * Drives each special cat type in a playing level and checks its effect on the sims and cats
 * around it: the love cat marks sims and draws their zombies, the bomb cat counts down and blasts,
 * the duplicator splits into two rolling copies, and the speed cat makes a fast zombie. Cats and
 * people are placed at x, y positions, and Host advances single frames or whole seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = SimController.State;
using D = SimController.DirectionType;

public class CatTypeTests
{
	[Fact]
	public void ALoveCatMarksTheSimsAroundItAndTheZombiesTheyBecomeTurnToIt()
	{
		Scene.Play();
		// An attraction distance of 150 reaches the civilian 100 units away and the hunting zombie
		// 20 units away.
		Scene.Cat<LoveCatController>(200, 100).distanceAttraction = 150;
		var civil = Scene.Person(100, 100, S.C_IDLE, D.LEFT);
		Scene.Person(180, 100, S.Z_HUNT, D.LEFT);

		Host.Step();
		Assert.True(civil.SetupLoveCatSim.IsLoveCat);
		Assert.NotNull(civil.SetupLoveCatSim.InstArrowLoveCat);
		Assert.True(Scene.Until(() => civil.Stats.Infected, 4));
		// Once infected, the civilian faces right toward the cat at x 200, and half a second later
		// it has walked past x 130.
		Assert.Equal(D.RIGHT, civil.Stats.Direction);
		Host.Run(0.5f);
		Assert.True(civil.transform.position.x > 130);
	}

	[Fact]
	public void ADroppedBombCatCountsDownThenOpensCracksStunsSimsKillsCatsAndShakesTheCamera()
	{
		var manager = Scene.Play();
		var crack = Scene.Crack(100, 100, Crack.TCrack.CRACK_CRACK);
		var civil = Scene.Person(-100, 100, S.C_IDLE);
		var cat = Scene.Cat<CatController>(-20, 100);
		var next = Scene.Cat<CatController>(40, 100);
		cat.delayBetweenRareIdle = next.delayBetweenRareIdle = 100;
		var camera = Camera.main.transform;
		Host.Step();
		// The bomb cat falls from y 600 onto x 0, and the explosion distance of 150 set next
		// covers the civilian at -100, the cats at -20 and 40, and the crack at 100.
		var bomb = (BombCatController)Scene.FallingCat(0, 100, 600, Scene.Cat<BombCatController>(0, 0, false).gameObject);
		bomb.distanceExplosion = 150;

		// The countdown: the cat is still idle 0.4 s after it lands, is in the bomb state by 0.6
		// s, and the blast comes between a further 1.9 and 2.1 s.
		Assert.True(Scene.Until(() => bomb.currentState == (int)FSM_State.IDLE, 3));
		Host.Run(0.4f);
		Assert.Equal((int)FSM_State.IDLE, bomb.currentState);
		Host.Run(0.2f);
		Assert.Equal((int)FSM_State.BOMB, bomb.currentState);
		Assert.Equal("bomb", bomb.GetComponent<SkeletonAnimation>().animationName);
		Host.Run(1.9f);
		Assert.Equal(S.C_IDLE, civil.Stats.CurrentState);
		float still = camera.position.x;
		Host.Run(0.2f);
		Assert.True(bomb == null && cat == null && next == null);
		Assert.Equal(S.STUNNED, civil.Stats.CurrentState);
		// The camera is off its rest x during the blast and back on it 0.3 s later, once the crack
		// is open.
		Assert.NotEqual(still, camera.position.x);
		Assert.Empty(manager.SettingCats.ListCatsFloor);
		Host.Run(0.3f);
		Assert.True(crack.IsOpen);
		Assert.Equal(still, camera.position.x);
	}

	[Fact]
	public void ADuplicatorCatSplitsIntoTwoCatsThatHopRollAndInfectASimOnEachSide()
	{
		Scene.Play();
		Scene.Cat<DuplicatorCatController>(0, 100);
		var first = Scene.Person(60, 100, S.C_IDLE);
		var left = Scene.Person(-120, 100, S.C_IDLE);
		var right = Scene.Person(240, 100, S.C_IDLE);

		Assert.True(Scene.Until(() => Object.FindObjectOfType<DuplicatedCatController>() != null, 1));
		// The sim at 60 is taken before the split, which leaves only the sims at -120 and 240 for
		// the two copies.
		Assert.Equal(S.INFECT_CAT, first.Stats.CurrentState);
		var copies = Object.FindObjectsOfType(typeof(DuplicatedCatController)).Cast<DuplicatedCatController>().ToList();
		// The copies go one each way, dir -1 and 1, and this also fixes the list order that the
		// attacher checks below rely on: copies[0] is the left copy.
		Assert.Equal(new[] { -1, 1 }, copies.Select(c => c.dir));
		Assert.True(Scene.Until(() => left.Stats.CurrentState == S.INFECT_CAT && right.Stats.CurrentState == S.INFECT_CAT, 2));
		Assert.Same(copies[0].gameObject, left.GetComponent<CatAttacher>().cat);
		Assert.Same(copies[1].gameObject, right.GetComponent<CatAttacher>().cat);
	}

	[Fact]
	public void ASpeedCatMakesAFastZombie()
	{
		Scene.Play();
		Scene.Cat<SpeedCatController>(0, 100);
		var sim = Scene.Person(60, 100, S.C_IDLE, D.LEFT);

		Assert.True(Scene.Until(() => sim.Stats.Infected, 5));
		Assert.Equal(S.Z_HUNT, sim.Stats.CurrentState);
		// 110 and 185 are the movement and chase speeds the test expects a zombie made by the
		// speed cat to have.
		Assert.Equal(110, sim.Stats.SpeedMovement);
		Assert.Equal(185, sim.Settings.Z_Chase_Speed);
	}
}
