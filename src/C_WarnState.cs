/*
 * Makes an alerted sim run screaming in the direction given by SetupAlertSim.DirectionWarn, either
 * to an exit crack on its own floor or to the far left or right x from the level settings. Enter
 * fixes the target, facing and run animation and shows the sim's icon. UpdateState turns the sim
 * around on a wall hit, follows barrier crossing points when they are set, and otherwise keeps
 * moving along directionSim. The state itself never switches to another state.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_WarnState : SimStates
{
#region Constructor

    public C_WarnState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        setTarget();
        setDirection();
        setAnimation(SimController.State.C_WARN);
        simController.Stats.Idle = false;

        if (simController.SetupBarrierSim.IsSimCrossBar)
        {
            setDirectionCurrentTargetBar();
            setChangeTargetToBar();
        }

        simController.InitIconSim();
    }

    /// <summary>
    /// Chooses the run target and the direction vector that moveSim uses, and sets the run speed;
    /// if the direction is neither LEFT nor RIGHT, finalX stays 0.
    /// </summary>
    private void setTarget()
    {
        simController.Stats.Direction = simController.SetupAlertSim.DirectionWarn;
        float finalX = 0f;
        if (simController.Stats.Direction == SimController.DirectionType.LEFT)
        {
            finalX = GameManager.Instance.SimSetupSettings.LeftFar.x;
        }
        else if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
        {
            finalX = GameManager.Instance.SimSetupSettings.RightFar.x;
        }

        // On multi-floor levels, an exit crack on the sim's floor lying ahead of it is preferred
        // over the edge of the level.
        if (GameManager.Instance.SetupInitLevel.VariousHeights)
        {
            List<Crack> targetCracks = new List<Crack>();
            Crack cCrack;

            foreach (Crack c in GameManager.Instance.ListCracks)
            {
                cCrack = c;

                if (cCrack.TypeCrack == Crack.TCrack.EXIT_CRACK &&
                    cCrack.NumberFloor == simController.Stats.Number_Floor)
                {
                    targetCracks.Add(cCrack);
                }
            }

            if (targetCracks.Count > 0)
            {
                bool found = false;

                // Takes the first qualifying crack in ListCracks order, not the nearest, and a
                // crack at the sim's exact x qualifies in either direction. Example: facing LEFT
                // at x=3, with exits at x=5 and x=1 on the same floor, the one at x=1 is chosen.
                foreach (Crack c in targetCracks)
                {
                    cCrack = c;

                    if (simController.Stats.Direction == SimController.DirectionType.LEFT)
                    {
                        if (cCrack.transform.position.x <= simController.transform.position.x)
                        {
                            found = true;
                        }
                    }

                    else if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
                    {
                        if (cCrack.transform.position.x >= simController.transform.position.x)
                        {
                            found = true;
                        }
                    }

                    if (found)
                    {
                        targetPoint = new Vector3(cCrack.TransformExit.position.x, cCrack.TransformExit.position.y, 0f);
                        // Unlike the edge targets, this vector has a y part, so the sim can move
                        // diagonally toward the crack's exit point.
                        directionSim = new Vector3(targetPoint.x - charController.transform.position.x, targetPoint.y - charController.transform.position.y, 0.0f);
                        break;
                    }
                }

                // No exit ahead: run flat to the level edge at the sim's current height.
                if (!found)
                {
                    float finalY = charController.transform.position.y;
                    targetPoint = new Vector3(finalX, finalY, 0.0f);
                    directionSim = new Vector3(targetPoint.x - charController.transform.position.x, 0.0f,  0.0f);
                }
            }
            else
            {
                float finalY = charController.transform.position.y;
                targetPoint = new Vector3(finalX, finalY, 0.0f);
                directionSim = new Vector3(targetPoint.x - charController.transform.position.x, 0.0f, 0.0f);
            }
        }
        else
        {
            float finalY = charController.transform.position.y;
            targetPoint = new Vector3(finalX, finalY, 0.0f);
            directionSim = new Vector3(targetPoint.x - charController.transform.position.x, 0.0f, 0.0f);
        }
        simController.Stats.SpeedMovement = simController.Settings.C_Warn_Speed;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        changeDirectionByWall();
        // Any newly flagged barrier target is picked up first; moveSim then runs in both branches.
        if (simController.SetupBarrierSim.IsSimCrossBar)
        {
            setChangeTargetToBar();
            moveSim();
        }
        else 
        {
            moveSim();
        }
    }

    public override void Exit()
    {
    }

    /// <summary>
    /// Reacts once to a wall flag. A sim left of the wall is turned LEFT if it faced RIGHT; a sim
    /// at or right of the wall is turned RIGHT if it faced LEFT. DirectionWarn is overwritten so
    /// that setTarget aims the new way. setTarget then sets the speed back to C_Warn_Speed, and the
    /// flag is cleared so that each wall hit turns the sim only once.
    /// </summary>
    private void changeDirectionByWall()
    {
        if (simController.SetupWallSim.IsSetupWall)
        {
            if (simController.transform.position.x < simController.SetupWallSim.PosWall.x)
            {
                if (simController.Stats.Direction == SimController.DirectionType.RIGHT)
                {
                    simController.Stats.Direction = SimController.DirectionType.LEFT;
                }
            }
            else
            {
                if (simController.Stats.Direction == SimController.DirectionType.LEFT)
                {
                    simController.Stats.Direction = SimController.DirectionType.RIGHT;
                }
            }
            simController.SetupAlertSim.DirectionWarn = simController.Stats.Direction;
            simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
            setDirection();
            setTarget();

            simController.SetupWallSim.IsSetupWall = false;
        }
    }
#endregion
}
