/*
 * Idle behaviour for love cats. They keep attracting nearby sims, and a cat that was put to sleep
 * keeps its sleep animation.
 */
using UnityEngine;

public class Idle_LoveCatState : CatStates
{
    public Idle_LoveCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        // sleepEffect is switched on by SitIdle_LoveCatState, so a cat returning from sitting
        // stays asleep.
        if(!loveCatController.sleepEffect.activeSelf)
            SetAnimation(CatController.Animations.idle);
        else
            SetAnimation(CatController.Animations.sleep);
    }

    public override void UpdateState()
    {
        AttractSim(loveCatController.distanceAttraction);
        UpdateRotation();
    }

    public override void Exit()
    {
    }
}
