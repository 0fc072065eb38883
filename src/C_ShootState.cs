/*
 * Holds the sim in place in the aim pose, marked idle at idle speed, and each frame turns it to
 * face the zombie sim it is tracking, if any; a zombie at exactly the same x counts as being to
 * the right. The state changes to no other state by itself.
 */
using UnityEngine;

public class C_ShootState : SimStates
{
#region Constructor

    public C_ShootState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
        simController.Stats.Idle = true;
        setAnimation(SimController.State.C_SHOOT);
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (simController.Stats.SimZombie != null)
        {
            if (simController.Stats.SimZombie.transform.position.x < simController.transform.position.x)
            {
                simController.Stats.Direction = SimController.DirectionType.LEFT;
            }
            else
            {
                simController.Stats.Direction = SimController.DirectionType.RIGHT;
            }

            setDirection();
        }
    }

    public override void Exit()
    {
    }
#endregion
}
