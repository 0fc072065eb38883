using UnityEngine;

/// <summary>
/// Sends a sim over the fence through two targets, entering on the side it comes from.
/// </summary>
public class Barrier : MonoBehaviour 
{
	public GameObject TargetLeft;
    public GameObject TargetRight;
	
	public TargetBarrier TargetBLeft;
    public TargetBarrier TargetBRight;

	// Use this for initialization
	void Start () 
	{
		if ( TargetLeft != null ) {
			// Target markers are hidden during play; they only supply positions.
			TargetLeft.transform.GetComponent<MeshRenderer>().enabled = false;
			TargetBLeft = TargetLeft.transform.GetComponent<TargetBarrier>();
		}
		
		if ( TargetRight != null ) {
			TargetRight.transform.GetComponent<MeshRenderer>().enabled = false;
			TargetBRight = TargetRight.transform.GetComponent<TargetBarrier>();
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider other) 
	{
		 if ( other.tag == "Sim" )
		 {
			SimController sim = other.transform.GetComponent<SimController>();	
			
			if ( sim != null ) 
			{
				// Each sim is routed only once while this flag stays set, so repeated trigger hits
				// do not reset its crossing. A barrier missing a target lets sims walk on.
				if ( !sim.SetupBarrierSim.IsSimCrossBar && TargetLeft != null && TargetRight != null ) 
				{
					
					sim.SetupBarrierSim.IsSimCrossBar = true;
					
					//You can add optional targets to adjust a character well over the fence.
					if ( sim.transform.position.x < this.transform.position.x )
					{
						sim.SetupBarrierSim.FirstTargetBar = TargetLeft.transform.position;
						TargetBLeft.FistTarget = true;
						sim.SetupBarrierSim.SecondTargetBar = TargetRight.transform.position;
						TargetBRight.FistTarget = false;
					}
					else
					{
						sim.SetupBarrierSim.FirstTargetBar = TargetRight.transform.position;
						TargetBRight.FistTarget = true;
						sim.SetupBarrierSim.SecondTargetBar = TargetLeft.transform.position;
						TargetBLeft.FistTarget = false;
					}
					//end possible adjustments
					
					sim.SetupBarrierSim.IsHasSetFirstTargetBar = true;
					// Clears the progress flags so the crossing starts at the first target.
					sim.SetupBarrierSim.IsReachFirstTargetBar = false;
					sim.SetupBarrierSim.IsHasSetSecondTargetBar = false;
					sim.SetupBarrierSim.IsReachSecondTargetBar = false;
										
				}
			}
		 }
	}
	
}
