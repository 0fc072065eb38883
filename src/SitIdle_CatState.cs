/*
 * Plays one of three sitting animations at random while non-love cats keep looking for sims.
 */
using UnityEngine;

public class SitIdle_CatState : CatStates {
   public SitIdle_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        // The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2 and each
        // case gets one animation.
        int randomSitIdles = Random.Range(0, 3);
        switch (randomSitIdles)
        {
            case 0:
                SetAnimation(CatController.Animations.sitIdle);
                break;
            case 1:
                SetAnimation(CatController.Animations.sitIdle_lickBalls);
                break;
            case 2:
                SetAnimation(CatController.Animations.sitIdle_lickLeg);
                break;
        }
    }

    public override void UpdateState()
    {
        if (loveCatController == null)
            LookForSim();
    }

    public override void Exit()
    {
    }
}
