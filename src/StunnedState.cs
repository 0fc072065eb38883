/*
 * Freezes the sim in the stunned pose (a zombie idle name when infected), re-applies its current
 * facing, marks it idle at idle speed and plays the stun sound when one is assigned; it does
 * nothing per frame and changes no state itself.
 */
using UnityEngine;

public class StunnedState : SimStates
{
#region Constructor

    public StunnedState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        setDirection();
        simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
        simController.Stats.Idle = true;
        setAnimation(SimController.State.STUNNED);

        if (simController.Stunned_Sound != null)
        {
            GameManager.Instance.Sound_Manager.PlaySoundEffect(simController.Stunned_Sound);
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
