/*
 * Removes a warned sim that walks into this bin. On the first such contact it switches the sim
 * off, plays the bin's animation, moves the sim to the backstage depth and counts it as lost.
 */
using UnityEngine;

public class Bin : MonoBehaviour
{
	
	private BoxCollider trigger;
	public string NameAnim;
	private SkeletonAnimation sklAnim;
	
	// Use this for initialization
	void Start ()
	{
		trigger = transform.GetComponent<BoxCollider>();
		sklAnim = transform.GetComponentInChildren<SkeletonAnimation> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	
	void OnTriggerEnter(Collider other) 
	{
	
		if ( other.tag == "Sim" )
		{
			SimController sim = other.transform.GetComponent<SimController>();	
			
			if ( sim != null ) 
			{
				// Sims in any other state pass through untouched.
				if ( sim.Stats.CurrentState == SimController.State.C_WARN ) 
				{
					
					sim.ChangeState(SimController.State.INACTIVE);
					
					// Turning off both the trigger and this component stops the same bin from
					// catching a second sim.
					trigger.enabled = false;
					this.enabled = false;
					
					sklAnim.animationName = NameAnim;
					
					sim.DestroySim();
					
					sim.transform.position = new Vector3(sim.transform.position.x, sim.transform.position.y, GameManager.Instance.SimSetupSettings.ZBackStage);
					
					
					sim.Stats.OutsideScenery = true;
					
					GameManager.Instance.NumberLostSims += 1;
				}
			}
			
		}
	}
}
