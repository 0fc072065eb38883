/*
 * Base for the sim states: it caches the entity's CharacterController, SimController and skeleton
 * animation component, and holds the movement data that the states share. Derived states set
 * directionSim and targetPoint, then call moveSim each frame to step the character along
 * directionSim at Stats.SpeedMovement. setDirection turns the sprite to match Stats.Direction,
 * setAnimation maps a state to an animation name, and the two barrier helpers swap in crossing
 * points flagged on SetupBarrierSim. The fields are per instance, so a target set in one state
 * object is not seen by another.
 */
using UnityEngine;

public abstract class SimStates : FSMState {

    protected CharacterController charController;
    protected SimController simController;
    protected SkeletonAnimation sklAnim;
    protected string currentAnimation;

    /// <summary>
    /// Movement direction; it need not be unit length, because moveSim normalises it in place
    /// before each step.
    /// </summary>
    protected Vector3 directionSim;
    /// <summary>
    /// Point the current state heads for; several states read it for distance checks, but movement
    /// itself follows directionSim only.
    /// </summary>
    protected Vector3 targetPoint;
    /// <summary>
    /// Saved by setChangeTargetToBar just before the first barrier point replaces targetPoint.
    /// </summary>
    protected Vector3 lastTargetPoint;

#region Constructor

    /// <summary>
    /// The entity must carry a SimController, since setDirection reads its Stats straight away; the
    /// animation component may be absent, which setAnimation tolerates.
    /// </summary>
    public SimStates(GameObject entity, int id) : base(entity, id)
    {
        charController = entity.GetComponent<CharacterController>();
        simController = entity.GetComponent<SimController>();
        sklAnim = entity.GetComponent<SkeletonAnimation > ();
        setDirection();
    }

#endregion

#region Methods

    /// <summary>
    /// Does nothing here; each derived state calls it before its own per-frame work.
    /// </summary>
    public override void UpdateState()
    {
    }

    /// <summary>
    /// Faces the sprite by rotation only. Any other Direction value leaves the rotation as it is.
    /// The right-facing quaternion is built raw, not from Euler angles.
    /// </summary>
    public void setDirection()
    {
        if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
        {
            charController.transform.rotation = new Quaternion(0.0f, 180.0f, 0.0f, 0.0f);
        }
        if (simController.Stats.Direction == SimController.DirectionType.LEFT)
        {
            charController.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Chooses the animation name from the state and the sim's stats and writes it to the
    /// component. Patrol, warn, alert and shoot pick a shield variant when HasShield is set, except
    /// for LEADER_SKIN, which keeps the plain one; idle, and inactive for an uninfected sim, pick
    /// idle_shield whenever HasShield is set. A state with no case, or an idle type with no case,
    /// writes an empty name.
    /// </summary>
    public void setAnimation(SimController.State cState)
    {
        // Without the component nothing is set, so states still run, only without animation
        // changes.
        if(sklAnim != null)
        {
            string anim = "";
            switch (cState)
            {
                case SimController.State.C_IDLE:
                    switch (simController.Stats.TypeIdle)
                    {
                        case SimController.TIDLE.IDLE_NORMAL:
                            if (simController.Stats.HasShield)
                            {
                                anim = "idle_shield";
                            }
                            else
                            {
                                anim = "idle";
                            }
                            break;
                        case SimController.TIDLE.IDLE_TALKING:
                            anim = "talk";
                            break;
                        case SimController.TIDLE.IDLE_SIGNAL:
                            anim = "idle2";
                            break;
                    }
                    break;
                case SimController.State.C_PATROL_DISTANCE:
                    if (simController.Stats.HasShield)
                    {
                        if (simController.Stats.TSkin == SimController.Skin.LEADER_SKIN)
                        {
                            anim = "walk";
                        }
                        else
                        {
                            anim = "walk_shield";
                        }
                    }
                    else
                    {
                        anim = "walk";
                    }
                    break;
                case SimController.State.C_WARN:
                    if (simController.Stats.HasShield)
                    {
                        if (simController.Stats.TSkin == SimController.Skin.LEADER_SKIN)
                        {
                            anim = "run_screaming";
                        }
                        else
                        {
                            anim = "run_screaming_shield";
                        }
                    }
                    else
                    {
                        anim = "run_screaming";
                    }
                    break;
                case SimController.State.C_ALERT:
                    if (simController.Stats.HasShield)
                    {
                        if (simController.Stats.TSkin == SimController.Skin.LEADER_SKIN)
                        {
                            anim = "aimWalk";
                        }
                        else
                        {
                            anim = "aimWalk_shield";
                        }
                    }
                    else
                    {
                        anim = "aimWalk";
                    }
                    break;
                case SimController.State.C_SHOOT:
                    if (simController.Stats.HasShield)
                    {
                        if (simController.Stats.TSkin == SimController.Skin.LEADER_SKIN)
                        {
                            anim = "aim";
                        }
                        else
                        {
                            anim = "aim_shield";
                        }
                    }
                    else
                    {
                        anim = "aim";
                    }
                    break;
                case SimController.State.INFECT_CAT:
                    anim = "infecting_cat";
                    break;
                case SimController.State.INFECT_ZOMBIE:
                    anim = "infecting_zombie";
                    break;
                case SimController.State.Z_IDLE:
                    anim = "z_idle";
                    break;
                case SimController.State.Z_HUNT:
                    anim = "z_hunt";
                    break;
                case SimController.State.Z_CHASE:
                    anim = "z_hunt";
                    break;
                case SimController.State.Z_ATTACK:
                    anim = "z_attack";
                    break;
                case SimController.State.Z_HURT:
                    anim = "z_hurt";
                    break;
                case SimController.State.Z_DEATH:
                    anim = "z_idle";
                    break;
                // A falling infected sim shows its hurt pose, and a human shows its screaming run.
                case SimController.State.SIM_FALL:
                    if (simController.Stats.Infected)
                    {
                        anim = "z_hurt";
                    }
                    else
                    {
                        anim = "run_screaming";
                    }
                    break;
                case SimController.State.STUNNED:
                    if (simController.Stats.Infected)
                    {
                        anim = "z_iddle";
                    }
                    else
                    {
                        anim = "stunned";
                    }
                    break;
                case SimController.State.INACTIVE:
                    if (simController.Stats.Infected)
                    {
                        anim = "z_iddle";
                    }
                    else
                    {
                        if (simController.Stats.HasShield)
                        {
                            anim = "idle_shield";
                        }
                        else
                        {
                            anim = "idle";
                        }
                    }
                    break;
            }
            sklAnim.animationName = anim;
        }
    }

    /// <summary>
    /// Example: speed 2 and a 0.02 s frame move the character 0.04 units along directionSim. A zero
    /// directionSim stays zero after Normalize, so the sim does not move. CharacterController.Move
    /// applies collisions, so the actual step can be shorter.
    /// </summary>
    protected void moveSim()
    {
        directionSim.Normalize();
        charController.Move(directionSim * simController.Stats.SpeedMovement * Time.deltaTime);
    }

    /// <summary>
    /// Consumes the one-shot flags on SetupBarrierSim. The first point is handled before the
    /// second, so if both are set in one call the second wins, and lastTargetPoint holds the target
    /// from before the first. Each flag is cleared after use, so later calls do nothing until a new
    /// point is flagged.
    /// </summary>
    protected void setChangeTargetToBar()
    {
        if (simController.SetupBarrierSim.IsSimCrossBar)
        {
            if (simController.SetupBarrierSim.IsHasSetFirstTargetBar) 
            {
                lastTargetPoint = targetPoint;
                targetPoint = simController.SetupBarrierSim.FirstTargetBar;
                simController.SetupBarrierSim.CurrentTargetBar = targetPoint;
                directionSim = new Vector3(targetPoint.x - charController.transform.position.x, targetPoint.y - charController.transform.position.y, 0.0f);
                simController.SetupBarrierSim.IsHasSetFirstTargetBar = false;
            }
            if (simController.SetupBarrierSim.IsHasSetSecondTargetBar) 
            {
                targetPoint = simController.SetupBarrierSim.SecondTargetBar;
                simController.SetupBarrierSim.CurrentTargetBar = targetPoint;
                directionSim = new Vector3(targetPoint.x - charController.transform.position.x, targetPoint.y - charController.transform.position.y, 0.0f);
                simController.SetupBarrierSim.IsHasSetSecondTargetBar = false;
            }
        }
    }

    /// <summary>
    /// Aims directionSim at the barrier point already stored as current, without touching
    /// targetPoint; states call it in Enter before setChangeTargetToBar, so a state entered
    /// mid-crossing keeps heading for that point.
    /// </summary>
    protected void setDirectionCurrentTargetBar()
    {
        directionSim = new Vector3(simController.SetupBarrierSim.CurrentTargetBar.x - charController.transform.position.x, simController.SetupBarrierSim.CurrentTargetBar.y - charController.transform.position.y, 0.0f);
    }
#endregion
}
