/*
 * Any object tagged "Sim" that enters this trigger starts falling. Its fall setup gets the floor
 * distance from the settings, its current floor and the outside-bunker flag, and then it switches
 * to SIM_FALL.
 */
using UnityEngine;

public class OutsideBunker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

		void OnTriggerEnter(Collider other){
			if(other.tag == "Sim"){
				SimController sim = other.transform.GetComponent<SimController>();
			
				if(sim!=null){
					sim.SetupSimFall.DistanceFall = GameManager.Instance.SimSetupSettings.FloorDistance;
					sim.SetupSimFall.CurrentFloor = sim.Stats.Number_Floor;
					sim.SetupSimFall.IsOutsideBunker=true;
					sim.ChangeState(SimController.State.SIM_FALL);
				}
			}
		}
}
