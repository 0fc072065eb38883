/*
 * Idle behaviour for plain cats. Only cats without love or bomb controllers look for sims. Leaving
 * idle can infect at once.
 */
using UnityEngine;

public class Idle_CatState : CatStates
{
    public Idle_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.idle);
    }

    public override void UpdateState()
    {
        if(loveCatController == null && bombCatController == null)
            LookForSim();
        UpdateRotation();
    }

    public override void Exit()
    {
        // A cat flagged instantZombie infects its sim as it leaves idle.
        if (catController.instantZombie)
            catController.InfectSim();
    }
}
