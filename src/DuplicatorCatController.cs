/*
 * A cat variant that, besides the shared cat setup, can spawn two copies of itself moving in
 * opposite directions on its floor. Start runs the inherited Initialize before building the state
 * machine, whose states are keyed by CatStateEnum values.
 */
using UnityEngine;

//===================================
//	DuplicatorCat
//	Creates two duplicated cats
//===================================
public class DuplicatorCatController : CatController
{
	public GameObject duplicatedCat;

	void Start()
	{
		Initialize();
		InitializeFSM();
	}
	
	private void InitializeFSM()
	{
		fsm = new FSMSystem();
		// The falling entry state is only registered when the cat does not start in the game;
		// otherwise the helper circle is shown instead.
		if(!startInGame)	fsm.AddState(new Fall_CatState(gameObject, (int)CatStateEnum.Catfall));
		else helperCircle.SetActive(true);
		fsm.AddState(new Idle_CatState(gameObject, (int)CatStateEnum.Idle));
		fsm.AddState(new Zombie_DuplicatorCatState(gameObject, (int)CatStateEnum.Zombie));
		fsm.AddState(new Land_CatState(gameObject, (int)CatStateEnum.Land));
		fsm.AddState(new Jump_CatState(gameObject, (int)CatStateEnum.Jump));
		fsm.AddState(new Patrol_CatState(gameObject, (int)CatStateEnum.Stun));
		fsm.AddState(new SitIdle_CatState(gameObject, (int)CatStateEnum.SitIdle));
	}
	
	//==========================================
	//	Spawn Cats
	//==========================================
	public void SpawnCats()
	{
		// Each copy appears at this cat's position and its prefab must carry a
		// DuplicatedCatController; dir -1 and 1 send the two apart.
		DuplicatedCatController cat1 = ((GameObject)Instantiate(duplicatedCat,transform.position,Quaternion.identity)).GetComponent<DuplicatedCatController>();
		cat1.dir = -1;
		cat1.floor = floor;

		DuplicatedCatController cat2 = ((GameObject)Instantiate(duplicatedCat,transform.position,Quaternion.identity)).GetComponent<DuplicatedCatController>();
		cat2.dir = 1;
		cat2.floor = floor;
	}
}
