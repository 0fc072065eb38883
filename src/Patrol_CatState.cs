/*
 * Walks the cat back and forth. Each entry reverses the direction and sets a destination
 * distancePatrol away, and non-love cats look for sims on the way.
 */
using UnityEngine;

public class Patrol_CatState : CatStates
{
    Vector3 destinationDir;
    public Patrol_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.walk);
        // Reversing on entry makes successive patrols alternate sides.
        catController.dir *= -1;
        if (catController.dir < 0)
            catController.destinationPatrol = entity.transform.position - Vector3.right * catController.distancePatrol;
        else
            catController.destinationPatrol = entity.transform.position + Vector3.right * catController.distancePatrol;

    }

    public override void UpdateState()
    {
        if (loveCatController == null)
            LookForSim();
        destinationDir = catController.destinationPatrol - entity.transform.position;
        // Unity normalizes a near-zero vector to zero, so the cat stops on reaching its
        // destination.
        destinationDir = Vector3.Normalize(destinationDir);
        cc.Move(destinationDir * catController.speed * Time.deltaTime);
        UpdateRotation();
    }

    public override void Exit()
    {
    }
}
