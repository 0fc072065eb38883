/*
 * Drives an armed sim toward a chased zombie sim or a chased cat transform, and hands it to the
 * shoot state once it is close enough or after a wait. Enter picks the quarry and aims at a spot
 * one character radius short of it on the near side, then sets the aiming walk animation; with no
 * quarry it plays the aim animation in place. UpdateState either follows barrier crossing points,
 * or chases and stops into C_SHOOT, or, with no quarry, counts down to C_IDLE. timeUpdateAlert is
 * shared by the two timed paths and is reset in Enter.
 */
using UnityEngine;

public class C_AlertState : SimStates
{
    /// <summary>
    /// Cached in Enter from the zombie sim; setTarget reads its radius, so it must be set before
    /// setTarget runs on the zombie path.
    /// </summary>
    private CharacterController simChaseController;
    private CharacterController catChaseController;

    /// <summary>
    /// Added to the quarry's z in stopSim to set the sim's depth when it stops.
    /// </summary>
    private float zOffset = 0;

    /// <summary>
    /// Seconds counted in UpdateState: against TimeToWaitShoot while a moving zombie is chased, and
    /// against TimeInAlertState when there is no quarry.
    /// </summary>
    private float timeUpdateAlert = 0.0f;
#region Constructor

    public C_AlertState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        timeUpdateAlert = 0.0f;
        simController.Stats.Idle = false;

        // A zombie sim takes priority over a cat when both are set.
        if (simController.Stats.SimZombie != null)
        {
            simChaseController = simController.Stats.SimZombie.transform.GetComponent<CharacterController>();
            setTarget();
            simController.Stats.SpeedMovement = simController.Settings.C_Warn_Speed;
            setAnimation(SimController.State.C_ALERT);
        }
        else if (simController.Stats.CatChasePoly != null)
        {
            catChaseController = simController.Stats.CatChasePoly.transform.GetComponent<CharacterController>();
            setTarget();
            simController.Stats.SpeedMovement = simController.Settings.C_Warn_Speed;
            setAnimation(SimController.State.C_ALERT);
        }
        else
        {
            simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
            setAnimation(SimController.State.C_SHOOT);
        }

        // While crossing a barrier, the crossing points replace the quarry as the movement target.
        if (simController.SetupBarrierSim.IsSimCrossBar)
        {
            setDirectionCurrentTargetBar();
            setChangeTargetToBar();
        }
        // Speed ends as C_Warn_Speed in every case, also after the no-quarry branch above.
        simController.Stats.SpeedMovement = simController.Settings.C_Warn_Speed;
    }

    /// <summary>
    /// Aims at the near side of the quarry. A sim at x=2 chasing a quarry at x=5 with radius 0.5
    /// gets target x=4.5 and faces RIGHT; from x=7 it gets 5.5 and faces LEFT. On the cat path, the
    /// catChaseController cached in Enter supplies the radius.
    /// </summary>
    private void setTarget()
    {
        if (simController.Stats.SimZombie == null)
        {
            if (simController.transform.position.x <= simController.Stats.CatChasePoly.position.x)
            {
                targetPoint = new Vector3(simController.Stats.CatChasePoly.position.x - catChaseController.radius, simController.Stats.CatChasePoly.position.y, simController.Stats.CatChasePoly.position.z);
                simController.Stats.Direction = SimController.DirectionType.RIGHT;
            }
            else if (simController.transform.position.x > simController.Stats.CatChasePoly.position.x)
            {
                targetPoint = new Vector3(simController.Stats.CatChasePoly.position.x + catChaseController.radius, simController.Stats.CatChasePoly.position.y, simController.Stats.CatChasePoly.position.z);
                simController.Stats.Direction = SimController.DirectionType.LEFT;
            }
        }
        else
        {
            if (simController.transform.position.x <= simController.Stats.SimZombie.transform.position.x)
            {
                targetPoint = new Vector3(simController.Stats.SimZombie.transform.position.x - simChaseController.radius, simController.Stats.SimZombie.transform.position.y, simController.Stats.SimZombie.transform.position.z);
                simController.Stats.Direction = SimController.DirectionType.RIGHT;
            }
            else if (simController.transform.position.x > simController.Stats.SimZombie.transform.position.x)
            {
                targetPoint = new Vector3(simController.Stats.SimZombie.transform.position.x + simChaseController.radius, simController.Stats.SimZombie.transform.position.y, simController.Stats.SimZombie.transform.position.z);
                simController.Stats.Direction = SimController.DirectionType.LEFT;
            }
        }

        setDirection();
        // The y part is measured from the bottom of the character (position minus radius); z is
        // zeroed so the movement stays in the x-y plane.
        directionSim = new Vector3(targetPoint.x - charController.transform.position.x, targetPoint.y - (charController.transform.position.y - charController.radius), 0.0f);
        // zOffset keeps its previous value when the target and the sim are at equal height.
        if (targetPoint.y < charController.transform.position.y)
        {
            zOffset = -0.5f;
        }
        else if (targetPoint.y > charController.transform.position.y)
        {
            zOffset = -0.5f;
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();
        // Barrier crossing overrides chasing; setChangeTargetToBar only acts on a frame where a
        // new crossing point has been flagged.
        if (simController.SetupBarrierSim.IsSimCrossBar)
        {
            setChangeTargetToBar();
            moveSim();
        }
        else
        {
            if (simController.Stats.SimZombie != null)
            {
                // A moving zombie is re-aimed every frame; an idle one keeps the last computed
                // target.
                if (!simController.Stats.SimZombie.Stats.Idle)
                {
                    setTarget();
                }

                // Chasing a moving zombie is timed: after TimeToWaitShoot seconds the sim stops
                // and shoots wherever it is, whatever the distance.
                if (!simController.Stats.SimZombie.Stats.Idle)
                {
                    timeUpdateAlert += Time.deltaTime;
                    if (timeUpdateAlert >= simController.SetupPolyEnforce.TimeToWaitShoot)
                    {
                        timeUpdateAlert = 0f;
                        stopSim();
                    }
                    else
                    {
                        moveSimAlert();
                    }
                }
                else
                {
                    // Distance is taken from a point one radius to the right of the sim. With
                    // DistanceSearch 2, the sim at x=0, radius 0.5 and the target at x=3, d is
                    // 2.5, so the sim keeps walking; with the target at x=2, d is 1.5 and it
                    // stops.
                    Vector3 sim = new Vector3(charController.transform.position.x + charController.radius, charController.transform.position.y, charController.transform.position.z);
                    float d = Vector3.Distance(sim, targetPoint);
                    if (d > simController.SetupPolyEnforce.DistanceSearch)
                    {
                        moveSimAlert();
                    }
                    else
                    {
                        stopSim();
                    }
                }
            }
            else
            {
                if (simController.Stats.CatChasePoly != null)
                {
                    // Same reach test against the cat target; targetPoint is set only in Enter on
                    // this path, so a moving cat is not re-aimed here.
                    Vector3 sim = new Vector3(charController.transform.position.x + charController.radius, charController.transform.position.y, charController.transform.position.z);
                    float d = Vector3.Distance(sim, targetPoint);
                    if (d > simController.SetupPolyEnforce.DistanceSearch)
                    {
                        moveSimAlert();
                    }
                    else
                    {
                        stopSim();
                    }
                }
                else
                {
                    // No quarry: hold the aim pose and drop back to C_IDLE after TimeInAlertState
                    // seconds.
                    setAnimation(SimController.State.C_SHOOT);
                    timeUpdateAlert += Time.deltaTime;
                    if (timeUpdateAlert >= simController.SetupPolyEnforce.TimeInAlertState)
                    {
                        simController.ChangeState(SimController.State.C_IDLE);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the sim toward targetPoint before each step; equal x counts as LEFT.
    /// </summary>
    private void moveSimAlert()
    {
        if (charController.transform.position.x < targetPoint.x)
        {
            simController.Stats.Direction = SimController.DirectionType.RIGHT;
            setDirection();
        }
        else
        {
            simController.Stats.Direction = SimController.DirectionType.LEFT;
            setDirection();
        }
        moveSim();
    }

    /// <summary>
    /// Snaps the depth to the target's z plus zOffset while keeping x and y, then switches to
    /// C_SHOOT.
    /// </summary>
    private void stopSim()
    {
        charController.transform.position = new Vector3(charController.transform.position.x, charController.transform.position.y, targetPoint.z + zOffset);
        simController.ChangeState(SimController.State.C_SHOOT);
    }

    public override void Exit()
    {
    }
#endregion
}
