/*
 * A trigger that records a Sim's progress across a barrier, acting only while
 * SetupBarrierSim.IsSimCrossBar is true.
 */
using UnityEngine;


public class TargetBarrier : MonoBehaviour
{
    public bool FistTarget = false;

    void Start()
    {
    }

    void Update()
    {
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Sim")
        {
            var auxSim = other.transform.GetComponent<SimController>();
            if (auxSim != null)
            {
                Debug.Log("[TargetBarrier Reach target]  ");
                if (auxSim.SetupBarrierSim.IsSimCrossBar)
                {
                    // Reaching the first target marks it as reached and flags the second target as
                    // set, so the Sim can head on to it.
                    if (FistTarget)
                    {
                        Debug.Log("[TargetBarrier Reach target] setup firste target ");
                        auxSim.SetupBarrierSim.IsHasSetFirstTargetBar = false;
                        auxSim.SetupBarrierSim.IsReachFirstTargetBar = true;
                        auxSim.SetupBarrierSim.IsHasSetSecondTargetBar = true;
                        auxSim.SetupBarrierSim.IsReachSecondTargetBar = false;
                    }
                    else
                    {
                        // Reaching the second target clears both "set" flags and ends the crossing
                        // by resetting IsSimCrossBar. Later entries are then ignored until
                        // IsSimCrossBar is set again.
                        Debug.Log("[TargetBarrier Reach target] setup second target ");
                        auxSim.SetupBarrierSim.IsHasSetFirstTargetBar = false;
                        auxSim.SetupBarrierSim.IsReachFirstTargetBar = false;
                        auxSim.SetupBarrierSim.IsHasSetSecondTargetBar = false;
                        auxSim.SetupBarrierSim.IsReachSecondTargetBar = true;
                        auxSim.SetupBarrierSim.IsSimCrossBar = false;
                    }
                }
            }
        }
    }
}
