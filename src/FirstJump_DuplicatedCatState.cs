/*
 * Launches a freshly duplicated cat in an arc. It rises at double speed to a peak half the attack
 * distance ahead, then falls toward a landing point one full attack distance ahead and 80 units
 * lower. DuplicatedCatController ends the state once the cat is near that point.
 */
using UnityEngine;

public class FirstJump_DuplicatedCatState : CatStates
{
    private Vector3 targetJump;
    private float distanceAB;
    private bool phase1 = true;

    public FirstJump_DuplicatedCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.walk);
        // Example: at (0,0) with dir 1 and distanceAttack 100, the peak is (50,25) and the landing
        // point is (100,-80), so distanceAB is 80.
        targetJump = entity.transform.position + Vector3.right * catController.dir * catController.distanceAttack / 2 + Vector3.up * 25;
        catController.targetPosition = entity.transform.position + Vector3.right * catController.dir * catController.distanceAttack - Vector3.up * 80;
        distanceAB = entity.transform.position.y - catController.targetPosition.y;
        LookForSim();
        // The animation is sped up for the jump. Roll_DuplicatedCatState.Exit restores it.
        sklAnim.timeScale = 1.5f;
        GameManager.Instance.SettingCats.AddCat(entity.transform);
    }

    public override void UpdateState()
    {
        Vector3 direction;
        if (phase1)
        {
            direction = targetJump - entity.transform.position;
            direction = Vector3.Normalize(direction);
            cc.Move(direction * catController.jumpSpeed * Time.deltaTime * 2);
            // The descent phase starts within 10 units of the peak.
            if(catController.GetDistance2D(targetJump, entity.transform.position) < 10)
            {
                phase1 = false;
            }
        }else
        {
            direction = catController.targetPosition - entity.transform.position;
            direction = Vector3.Normalize(direction);
            // Movement does not stop at the target. The controller switches state instead.
            cc.Move(direction * catController.jumpSpeed * Time.deltaTime);
        }

        // The shadow follows the cat horizontally at the landing height plus 10.
        catController.shadow.transform.position = new Vector3(entity.transform.position.x, catController.targetPosition.y + 10, catController.shadow.transform.position.z);
        ControlShadowScale();
        UpdateRotation();
    }

    public override void Exit()
    {
    }

    /// <summary>
    /// Reajuste de la escala de la sombra para parecer visualmente la altura del gato
    /// </summary>
    void ControlShadowScale()
    {
        // Scale is 0.5 at the start and 1 on landing. Example from above: at the peak, 105 above a
        // target 80 below the start, the scale is 0.5+(1-1.3125)/2 ≈ 0.34.
        float yDiff = (1 - ((entity.transform.position.y - catController.targetPosition.y) / distanceAB)) * 1 / 2;
        float scaleAmount = 0.5f + yDiff;
        catController.shadow.transform.localScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
    }
}
