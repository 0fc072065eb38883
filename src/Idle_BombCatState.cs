/*
 * Holds the bomb cat still and marks when its pre-explosion countdown starts.
 */
using UnityEngine;

public class Idle_BombCatState : CatStates
{
    public Idle_BombCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.idle);
        // BombCatController.Update reads this stamp to enter the bomb state.
        bombCatController.startTime_StartCountDown = Time.time;
    }

    public override void UpdateState()
    {
        UpdateRotation();
    }

    public override void Exit()
    {
    }
}
