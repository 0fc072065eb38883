/*
 * Rolls a duplicated cat forward along its direction, looking for sims on the facing side, until a
 * target makes the controller switch to a jump.
 */
using UnityEngine;

public class Roll_DuplicatedCatState : CatStates
{
    public Roll_DuplicatedCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.walk);
        // Each entry shifts the shadow 10 units left in local space.
        catController.shadow.transform.localPosition = catController.shadow.transform.localPosition + Vector3.right * -10;
        catController.helperCircle.SetActive(true);
    }

    public override void UpdateState()
    {
        if(loveCatController == null)
            LookForSim();
        cc.Move(Vector3.right * catController.dir * catController.speed * Time.deltaTime);
        UpdateRotation();
    }

    public override void Exit()
    {
        // Restores the animation speed raised by FirstJump_DuplicatedCatState.
        sklAnim.timeScale = 1f;
    }
}
