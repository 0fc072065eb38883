/*
 * A cat variant whose state machine uses love-cat versions of the fall, idle and sit states plus
 * the shared land state, and which draws its attraction and attack ranges in the editor.
 */
using UnityEngine;

//=====================================
//	LoveCat
//=====================================
public class LoveCatController : CatController
{
	public GameObject sleepEffect;
	public AudioClip purr;
	
	void Start()
	{
		Initialize();
		InitializeFSM();
	}
	
	
	private void InitializeFSM()
	{
		fsm = new FSMSystem();
		// Fall is only the entry state when the cat doesn't start in the game; otherwise the
		// helper circle is shown.
		if(!startInGame)	fsm.AddState(new Fall_LoveCatState(gameObject, (int)CatStateEnum.Catfall));
		else helperCircle.SetActive(true);
		fsm.AddState(new Idle_LoveCatState(gameObject, (int)CatStateEnum.Idle));
		fsm.AddState(new Land_CatState(gameObject, (int)CatStateEnum.Land));
		fsm.AddState(new SitIdle_LoveCatState(gameObject, (int)CatStateEnum.SitIdle));
	}
	
	public int deepCellAttraction = 2;
	public float distanceAttraction = 2.0f;

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		// Both spheres center on the CharacterController's center, so the object needs that
		// component; the red one uses the inherited attack distance.
		Gizmos.DrawWireSphere(transform.position + transform.GetComponent<CharacterController>().center, distanceAttraction);

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position + transform.GetComponent<CharacterController>().center, distanceAttack);
	}
}
