/*
 * Puts a love cat to sleep and keeps it attracting nearby sims.
 */
using UnityEngine;

public class SitIdle_LoveCatState : CatStates
{
    public SitIdle_LoveCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        // Idle_LoveCatState reads this flag to keep the sleep animation.
        loveCatController.sleepEffect.SetActive(true);
        SetAnimation(CatController.Animations.sleep);
    }

    public override void UpdateState()
    {
        AttractSim(loveCatController.distanceAttraction);
    }

    public override void Exit()
    {
    }
}
