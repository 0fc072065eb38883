/// <summary>
/// State ids of the cats that run CatController.Update (LoveCatController, DuplicatorCatController,
/// SpeedCatController). They match the CatController.State ids that CatController.Update changes
/// to; the patrol state is registered as Stun.
/// </summary>
public enum CatStateEnum
{
	Idle = 0, Catfall = 1, Land = 2, Jump = 3, Zombie = 4, Stun = 6, SitIdle = 7
}
