/*
 * Plays the cat-infection animation, stands the sim still and plays the infection sound if one is
 * assigned; after deltaInfecting seconds, it turns the sim into a hunting zombie through Z_HUNT.
 */
using UnityEngine;

public class CatInfectState : SimStates
{
    float updateTimeInfecting = 0.0f;
    /// <summary>
    /// Fixed at 3 seconds; at 60 frames per second of about 0.0167 s each, the switch happens on
    /// roughly the 180th frame.
    /// </summary>
    float deltaInfecting = 3.0f;

#region Constructor

    public CatInfectState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        setAnimation(SimController.State.INFECT_CAT);
        updateTimeInfecting = 0.0f;
        simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;

        if (simController.Infected_ByCat_Sound != null)
        {
            GameManager.Instance.Sound_Manager.PlaySoundEffect(simController.Infected_ByCat_Sound);
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();
        updateTimeInfecting += Time.deltaTime;
        if (updateTimeInfecting >= deltaInfecting)
        {
            updateTimeInfecting = 0f;
            simController.ChangeState(SimController.State.Z_HUNT);
        }
    }

    public override void Exit()
    {
    }
#endregion
}
