/*
 * Leaps onto targetSim in two phases. First it moves to a point above the middle of the gap, then
 * it moves down to the top of the sim, at double jump speed throughout. Enter requires targetSim
 * to be set.
 */
using UnityEngine;

public class Jump_CatState : CatStates
{
    Vector3 target1;
    float targetY;
    bool phase1 = true;
    public Jump_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.jump);
        phase1 = true;
        if (entity.transform.position.x < catController.targetSim.transform.position.x)
            catController.dir = 1;
        else
            catController.dir = -1;
        catController.shadow.SetActive(false);
        // The peak is 25 units above the sim's height, pulled back toward the cat by half the
        // horizontal gap. Example: cat x 0, sim x 100, height 50 gives a peak at x 50, 75 units
        // above the sim.
        target1 = catController.targetSim.transform.position + Vector3.up * (catController.targetSim.GetComponent<CharacterController>().height + 25);
        target1 -= Vector3.right * (catController.targetSim.transform.position.x - entity.transform.position.x) / 2;
        catController.helperCircle.SetActive(false);
    }

    public override void UpdateState()
    {
        Vector3 direction;
        if (phase1)
        {
            direction = target1 - entity.transform.position;
            direction = Vector3.Normalize(direction);
            cc.Move(direction * catController.jumpSpeed * Time.deltaTime * 2);
            float dist = catController.GetDistance2D(target1, entity.transform.position);
            // Phase 2 begins within 10 units of the peak.
            if (dist < 10)
            {
                phase1 = false;
            }
        }
        else
        {
            // The second phase follows the sim's current top, so a moving sim is tracked.
            direction = catController.targetSim.transform.position + Vector3.up * catController.targetSim.GetComponent<CharacterController>().height - entity.transform.position;
            direction = Vector3.Normalize(direction);
            cc.Move(direction * catController.jumpSpeed * Time.deltaTime * 2);
            // InfectSim is called on every frame the cat is within 20 units of the sim's top until
            // the state changes.
            if (catController.GetDistance2D(entity.transform.position, catController.targetSim.transform.position + Vector3.up * catController.targetSim.GetComponent<CharacterController>().height) < 20)
            {
                catController.InfectSim();
            }
        }
        UpdateRotation();

    }

    public override void Exit()
    {
    }
}
