/*
 * Puts the sim at rest facing its stored CurrentDirection, plays the idle variant that
 * setAnimation picks, marks it idle and sets idle speed; it does nothing per frame beyond the
 * base.
 */
using UnityEngine;

public class C_IdleState : SimStates
{
#region Constructor

    public C_IdleState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        simController.Stats.Direction = simController.Stats.CurrentDirection;
        setDirection();
        setAnimation(SimController.State.C_IDLE);
        simController.Stats.Idle = true;
        simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }

    public override void Exit()
    {
    }
#endregion
}
