/*
 * A cat variant that builds the shared cat state machine with the speed-cat zombie state; Start
 * runs the inherited Initialize first.
 */
using UnityEngine;

//===================================
//	SpeedCat
//===================================
public class SpeedCatController : CatController
{
	void Start()
	{
		Initialize();
		InitializeFSM();
	}
	
	private void InitializeFSM()
	{
		fsm = new FSMSystem();
		// Fall is only added when the cat doesn't start in the game; otherwise the helper circle
		// is shown instead.
		if(!startInGame)	fsm.AddState(new Fall_CatState(gameObject, (int)CatStateEnum.Catfall));
		else helperCircle.SetActive(true);
		fsm.AddState(new Idle_CatState(gameObject, (int)CatStateEnum.Idle));
		fsm.AddState(new Zombie_SpeedCatState(gameObject, (int)CatStateEnum.Zombie));
		fsm.AddState(new Land_CatState(gameObject, (int)CatStateEnum.Land));
		fsm.AddState(new Jump_CatState(gameObject, (int)CatStateEnum.Jump));
		fsm.AddState(new Patrol_CatState(gameObject, (int)CatStateEnum.Stun));
		fsm.AddState(new SitIdle_CatState(gameObject, (int)CatStateEnum.SitIdle));
	}
}
