using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void AnInfectedSimTurnsZombieCountsAndDropsThreeCoins()
	{
		var manager = Scene.Play();
		var sim = Scene.Infectable(0);
		Scene.Infectable(300);
		Host.Step();
		Assert.True(sim.InfectedSimByCat(false));
		Host.Run(1f);
		Assert.Equal(SimController.State.INFECT_CAT, sim.Stats.CurrentState);
		Host.Run(2f);
		Assert.Equal(SimController.State.Z_HUNT, sim.Stats.CurrentState);
		Assert.Equal(1, manager.NumberInfected);
		Assert.Equal(3, Object.FindObjectsOfType(typeof(Coin)).Length);
	}
	[Fact]
	public void ADroppedCatLandsThenPouncesOnTheNearestCleanSimAndRidesIt()
	{
		var manager = Scene.Play();
		var sim = Scene.Infectable(60);
		Host.Step();
		var cat = Scene.FallingCat(0, 14);
		Host.Run(1f);
		Assert.Equal((int)CatController.State.LAND, cat.currentState);
		Assert.Contains(cat.transform, manager.SettingCats.ListCatsFloor);
		Host.Run(1.5f);
		Assert.Equal(sim.gameObject, cat.targetSim);
		Host.Run(0.5f);
		Assert.Equal(SimController.State.INFECT_CAT, sim.Stats.CurrentState);
		Assert.Equal((int)CatController.State.ZOMBIE, cat.currentState);
		Assert.Equal(cat.gameObject, sim.GetComponent<CatAttacher>().cat);
		Assert.Equal(sim.transform.position + Vector3.up * 100, cat.transform.position);
	}
}
