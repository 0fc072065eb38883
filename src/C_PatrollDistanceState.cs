/*
 * Walks the sim back and forth along x over DistancePatrol units, pausing TimeWaitPatrol seconds
 * at each end before turning. The sign of DistancePatrol picks the first direction. With zero
 * distance and a positive wait, the sim only turns in place on that timer; with zero distance and
 * no wait, it goes straight to C_IDLE. A wall flag cuts the current leg short, and barrier
 * crossing points take over movement while they are set. The fields carry the leg's origin, length
 * and progress, plus the wait timer, between frames.
 */
using UnityEngine;

public class C_PatrollDistanceState : SimStates
{
    /// <summary>
    /// True while paused at a leg end; UpdateState then counts the wait instead of moving.
    /// </summary>
    private bool wait = false;
    private float timeToWait = 0;
    private float deltaToWait = 0;
    private Vector2 originPoint = Vector2.zero;
    /// <summary>
    /// Length of the next leg; normally abs(DistancePatrol), but shorter after a wall stop.
    /// </summary>
    private float totalDistance = 0;
    private float currentDistance = 0;
    /// <summary>
    /// Set when DistancePatrol is 0 and the wait is positive; UpdateState then only flips the
    /// facing.
    /// </summary>
    private bool onlyChangeDirection = false;
#region Constructor

    public C_PatrollDistanceState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        onlyChangeDirection = false;
        wait = false;
        if (simController.SetupSimPatrol.DistancePatrol == 0)
        {
            // The return after ChangeState keeps the rest of Enter from overwriting the speed and
            // flags that the idle state has just set.
            if (simController.SetupSimPatrol.TimeWaitPatrol <= 0f)
            {
                //nothing to do you just need to be in idle state
                simController.ChangeState(SimController.State.C_IDLE);
                return;
            }
            else
            {
                //just change the direction with the time defined and without move
                setAnimation(SimController.State.C_IDLE);
                onlyChangeDirection = true;
                setDirection();
            }
        }

        deltaToWait = simController.SetupSimPatrol.TimeWaitPatrol;

        if (!onlyChangeDirection)
        {
            // Example: DistancePatrol -4 starts LEFT with a leg length of 4.
            if (simController.SetupSimPatrol.DistancePatrol > 0.0f)
            {
                simController.Stats.Direction = SimController.DirectionType.RIGHT;
                directionSim = new Vector3(1.0f, 0.0f, 0.0f);
            }
            else
            {
                simController.Stats.Direction = SimController.DirectionType.LEFT;
                directionSim = new Vector3(-1.0f, 0.0f, 0.0f);
            }

            setDirection();
            setAnimation(SimController.State.C_PATROL_DISTANCE);
            simController.Stats.Idle = false;

            originPoint = new Vector2(simController.transform.position.x, simController.transform.position.y);
            totalDistance = Mathf.Abs(simController.SetupSimPatrol.DistancePatrol);
            currentDistance = 0;

            if (simController.SetupBarrierSim.IsSimCrossBar)
            {
                setDirectionCurrentTargetBar();
                setChangeTargetToBar();
            }
            simController.Stats.SpeedMovement = simController.Settings.C_Patrol_Speed;
        }
        else
        {
            simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (onlyChangeDirection)
        {
            timeToWait += Time.deltaTime;
            if (timeToWait >= deltaToWait)
            {
                timeToWait = 0f;
                if (simController.Stats.Direction == SimController.DirectionType.LEFT)
                {
                    simController.Stats.Direction = SimController.DirectionType.RIGHT;
                    directionSim = new Vector3(1.0f, 0.0f, 0.0f);
                }
                else if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
                {
                    simController.Stats.Direction = SimController.DirectionType.LEFT;
                    directionSim = new Vector3(-1.0f, 0.0f, 0.0f);
                }
                setDirection();
            }
        }
        else
        {
            if (!wait)
            {
                if (simController.SetupBarrierSim.IsSimCrossBar)
                {
                    setChangeTargetToBar();
                    moveSim();
                }
                else
                {
                    if (simController.SetupWallSim.IsSetupWall)
                    {
                        // A wall ends the leg early, and the distance left over becomes the next
                        // leg. With DistancePatrol 4 and 1.5 walked, the sim waits, turns and
                        // walks 2.5 before the normal leg length of 4 returns.
                        totalDistance = Mathf.Abs(simController.SetupSimPatrol.DistancePatrol) - currentDistance;
                        wait = true;
                        setAnimation(SimController.State.C_IDLE);
                        simController.Stats.Idle = true;
                        // The wall flag is consumed, so one wall hit stops the sim only once.
                        simController.SetupWallSim.IsSetupWall = false;
                    }
                    else
                    {
                        simController.Stats.Idle = false;
                        Vector2 currentPositionSim = new Vector2(simController.transform.position.x, simController.transform.position.y);
                        // Straight-line distance from the leg origin, so any y drift also counts
                        // toward the leg.
                        currentDistance = Vector2.Distance(currentPositionSim, originPoint);
                        if (currentDistance <= totalDistance)
                        {
                            moveSim();
                        }
                        else
                        {
                            // Leg done: restore the full leg length for the return trip and start
                            // waiting.
                            totalDistance = Mathf.Abs(simController.SetupSimPatrol.DistancePatrol);
                            currentDistance = 0;
                            wait = true;
                            setAnimation(SimController.State.C_IDLE);
                            simController.Stats.Idle = true;
                        }
                    }
                }
            }
            else
            {
                // After the wait, flip the direction and restart the leg from the current
                // position.
                timeToWait += Time.deltaTime;
                if (timeToWait >= deltaToWait)
                {
                    timeToWait = 0f;
                    if (simController.Stats.Direction == SimController.DirectionType.LEFT)
                    {
                        simController.Stats.Direction = SimController.DirectionType.RIGHT;
                        directionSim = new Vector3(1.0f, 0.0f, 0.0f);
                    }
                    else if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
                    {
                        simController.Stats.Direction = SimController.DirectionType.LEFT;
                        directionSim = new Vector3(-1.0f, 0.0f, 0.0f);
                    }

                    originPoint = new Vector2(simController.transform.position.x, simController.transform.position.y);
                    currentDistance = 0.0f;

                    setDirection();
                    setAnimation(SimController.State.C_PATROL_DISTANCE);
                    wait = false;
                }
            }
        }
    }

    public override void Exit()
    {
    }
#endregion
}
