/*
 * Stops a zombie sim for its attack: the warning circle helper is disabled, speed drops to idle,
 * the sim is marked idle, and the attack animation plays along with the infection sound if one is
 * assigned. It does nothing per frame and changes no state itself.
 */
using UnityEngine;

public class Z_AttackState : SimStates
{
#region Constructor

    public Z_AttackState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        simController.Settings.HelperCircleWarn.DisableCircle();
	    simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
        simController.Stats.Idle = true;
        setAnimation(SimController.State.Z_ATTACK);

        if (simController.Infected_Sound != null)
        {
            GameManager.Instance.Sound_Manager.PlaySoundEffect(simController.Infected_Sound);
        }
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
