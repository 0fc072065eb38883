/*
 * Drops a sim straight down, or down with a slight outward drift when it falls outside the bunker,
 * until it has travelled DistanceFall from where the fall began. Enter marks the sim dead through
 * SetDeath, removes its stun stars and infected bar, and hides its shadow; Exit shows the shadow
 * again. When the fall ends, the sim lands in an idle pose, and on multi-floor levels a change of
 * floor may send it to Z_DEATH or to an idle state. An uninfected sim landing on floor 0 adds one
 * to the lost-sim count.
 */
using UnityEngine;

public class FallState : SimStates
{
    private Vector2 origin;
    private bool endFall = false;
#region Constructor

    public FallState(GameObject entity, int id) : base(entity, id)
    {
    }

#endregion

#region Methods

    public override void Enter()
    {
        simController.Stats.Idle = true;
        setAnimation(SimController.State.SIM_FALL);

        simController.Stats.SpeedMovement = simController.Settings.Fall_Speed;

        if (simController.SetupSimFall.IsOutsideBunker)
        {
            directionSim = Vector3.down;
            // The x drift of 0.3 sits against a y of -1; moveSim normalises the vector, so the
            // speed along the slanted path stays Fall_Speed.
            if (simController.Stats.CurrentDirection == SimController.DirectionType.LEFT)
            {
                directionSim.x = -0.3f;
            }
            else if (simController.Stats.CurrentDirection == SimController.DirectionType.RIGHT)
            {
                directionSim.x = 0.3f;
            }
        }
        else
        {
            directionSim = Vector3.down;
        }

        origin = new Vector2(simController.transform.position.x, simController.transform.position.y);
        // Reset so that a sim falling again runs the landing logic once more; after landing,
        // UpdateState does nothing.
        endFall = false;
        simController.SetDeath();

        simController.RemoveStarsStunned();
        simController.DestroyInfectedBar();

        simController.Settings.ShadowSim.gameObject.SetActive(false);
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (!endFall)
        {
            Vector2 currentPositionSim = new Vector2(simController.transform.position.x, simController.transform.position.y);
            float currentDistance = Vector2.Distance(currentPositionSim, origin);
            // Example: with DistanceFall 3 the sim keeps moving while it is within 3 units of
            // origin, so it can land up to one frame's step past that distance.
            if (currentDistance <= simController.SetupSimFall.DistanceFall)
            {
                moveSim();
            }
            else
            {
                if (simController.Stats.Infected)
                {
                    setAnimation(SimController.State.Z_IDLE);
                }
                else
                {
                    setAnimation(SimController.State.C_IDLE);
                }

                endFall = true;
                if (GameManager.Instance.SetupInitLevel.VariousHeights)
                {
                    // The floor change is judged after checkFloor runs, and a state change follows
                    // only when Number_Floor is 0.
                    simController.checkFloor();
                    if (simController.SetupSimFall.CurrentFloor != simController.Stats.Number_Floor)
                    {
                        if (simController.Stats.Number_Floor == 0)
                        {
                            if (simController.SetupSimFall.IsOutsideBunker)
                            {
                                simController.ChangeState(SimController.State.Z_DEATH);
                            }
                            else
                            {
                                if (simController.Stats.Infected)
                                {
                                    simController.ChangeState(SimController.State.Z_IDLE);
                                }
                                else 
                                {
                                    simController.ChangeState(SimController.State.C_IDLE);
                                }
                            }
                        }
                    }
                }

                // Counted on the landing frame only, since endFall is already true afterwards;
                // infected sims are not counted.
                if (simController.SetupSimFall.CurrentFloor == 0)
                {
                    if (!simController.Stats.Infected)
                    {
                        GameManager.Instance.NumberLostSims += 1;
                    }
                }
            }
        }
    }

    public override void Exit()
    {
        simController.Settings.ShadowSim.gameObject.SetActive(true);
    }
#endregion
}
