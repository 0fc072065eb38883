/*
 * Makes a cat fall straight down toward targetPosition. While falling it probes below for a sim to
 * infect or an open crack to drop through. The shadow stays hidden until the last fifth of the
 * fall and then grows as the cat nears the ground.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fall_CatState : CatStates
{
    private float distanceAB;
    public Fall_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.fall01);
        catController.shadow.transform.localScale = new Vector3(0f, 0f, 0f);
        // distanceAB is the starting height above the target. The shadow scale divides by it.
        distanceAB = entity.transform.position.y - catController.targetPosition.y;
        GameManager.Instance.SettingCats.TakeCat();
    }

    public override void UpdateState()
    {
        Vector3 pos = entity.transform.position + cc.center;
        RaycastHit hit;
        // The probe starts at the collider centre and reaches 1.5 times the radius down, so it
        // finds what is just under the cat.
        if (Physics.Raycast(pos, Vector3.down, out hit, cc.radius + (cc.radius/2)))
        {
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("bodyCollider"))
            {
                SimController sc = hit.transform.parent.GetComponent<SimController>();
                // Only clean sims react. A shield absorbs the cat, costing the sim its shield and
                // the cat its life.
                if (!sc.Stats.IsInfecting && !sc.Stats.Infected)
                {
                    if (sc.Stats.HasShield)
                    {
                        sc.RemoveShield();
                        catController.DestroyCat();
                    }
                    else
                    {
                        // When infection succeeds, the cat is attached to the sim, marked as its
                        // target and counted on the floor.
                        if (sc.InfectedSimByCat(catController.instantZombie))
                        {
                            hit.transform.parent.GetComponent<CatAttacher>().AttachCat(entity);
                            catController.InfectSim();
                            catController.targetSim = hit.transform.parent.gameObject;
                            sc.Stats.IsInfecting = true;
                            GameManager.Instance.SettingCats.AddCat(entity.transform);
                        }
                    }
                }
            }
            else if (0 < catController.floor && hit.transform.gameObject.tag == "Crack" && hit.transform.GetComponent<Crack>().IsOpen)
            {
                catController.targetPosition = catController.targetPosition + Vector3.down * GameManager.Instance.SimSetupSettings.FloorDistance;
                catController.floor = 0;
                entity.transform.position = new Vector3(entity.transform.position.x, entity.transform.position.y, hit.transform.position.z);
                // The coroutine runs on the controller because a state is not a MonoBehaviour.
                catController.StartCoroutine(TimerAdjustZHole());
            }
        }

        UpdateRotation();
        cc.Move(Vector3.down * catController.fallSpeed * Time.deltaTime);
        // The shadow appears only when the remaining height is below a fifth of the starting
        // height.
        if (entity.transform.position.y - catController.targetPosition.y < distanceAB / 5)
        {
            catController.shadow.transform.position = new Vector3(catController.targetPosition.x, catController.targetPosition.y + 10, catController.shadow.transform.position.z);
            ControlShadowScale();
        }
    }

    public override void Exit()
    {
    }

    /// <summary>
    /// Coroutine que se llama al pasar por un hueco para reajustar la capa de proceso en la que está actualmente el gato
    /// </summary>
    /// <returns>Retorna el timer de espera</returns>
    IEnumerator TimerAdjustZHole()
    {
        // Depth sorting is paused for 0.4 seconds while the cat passes through the hole.
        entity.GetComponent<ConfigZ>().enabled = false;
        yield return new WaitForSeconds(0.4f);
        entity.GetComponent<ConfigZ>().enabled = true;
    }

    /// <summary>
    /// Reajuste de la escala de la sombra para parecer visualmente la altura del gato
    /// </summary>
    void ControlShadowScale()
    {
        // Maps the remaining height to a scale. Example: with distanceAB 500, a remaining height
        // of 100 gives 1-0.8=0.2 and a remaining height of 50 gives 0.6. On the ground the scale
        // is 1, and below the target it goes above 1.
        float yDiff = ((entity.transform.position.y - catController.targetPosition.y) / distanceAB) * 4;
        float scaleAmount = 1 - yDiff;
        catController.shadow.transform.localScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
    }
}
