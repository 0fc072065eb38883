/*
 * Parks the sim: it stops and is marked idle, shows the idle pose that setAnimation picks for
 * INACTIVE, is pushed to the ZBackStage depth while keeping x and y, and is marked dead through
 * SetDeath.
 */
using UnityEngine;

public class InactiveState : SimStates
{
#region Constructor
    public InactiveState(GameObject entity, int id)
        : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
        simController.Stats.Idle = true;
        setAnimation(SimController.State.INACTIVE);
        charController.transform.position = new Vector3(charController.transform.position.x, charController.transform.position.y, GameManager.Instance.SimSetupSettings.ZBackStage);
        simController.SetDeath();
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
