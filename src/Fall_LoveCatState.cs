/*
 * Makes a cat fall without infecting anything. The bomb cat also uses this state. Each frame it
 * moves first and then probes a shorter distance below for an open crack. It drives the shadow the
 * same way as the ordinary fall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fall_LoveCatState : CatStates
{
    float distanceAB;
    public Fall_LoveCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.fall01);
        catController.shadow.transform.localScale = new Vector3(0f, 0f, 0f);
        distanceAB = entity.transform.position.y - catController.targetPosition.y;
        // The cat is taken from the game manager's cat settings as soon as the fall begins.
        GameManager.Instance.SettingCats.TakeCat();
    }

    public override void UpdateState()
    {
        UpdateRotation();
        cc.Move(Vector3.down * catController.fallSpeed * Time.deltaTime);

        Vector3 pos = entity.transform.position + cc.center;
        RaycastHit hit;
        // The probe reaches 1.25 times the radius below the collider centre.
        if (Physics.Raycast(pos, Vector3.down, out hit, cc.radius + (cc.radius / 4)))
        {
            if ( 0 < catController.floor && hit.transform.gameObject.tag == "Crack" && hit.transform.GetComponent<Crack>().IsOpen)
            {
                // Passing through an open crack lowers the landing point by a fixed 350 units and
                // puts the cat on floor 0.
                catController.targetPosition = catController.targetPosition + Vector3.down * 350;
                catController.floor = 0;
                entity.transform.position = new Vector3(entity.transform.position.x, entity.transform.position.y, hit.transform.position.z);
                // Disables ConfigZ for 0.4 seconds. The coroutine runs on the controller.
                catController.StartCoroutine(TimerAdjustZHole());
            }
        }

        // The shadow shows only in the last fifth of the fall, at the target height plus 10.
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
        entity.GetComponent<ConfigZ>().enabled = false;
        yield return new WaitForSeconds(0.4f);
        entity.GetComponent<ConfigZ>().enabled = true;
    }

    /// <summary>
    /// Reajuste de la escala de la sombra para parecer visualmente la altura del gato
    /// </summary>
    void ControlShadowScale()
    {
        // Example: with distanceAB 500, a remaining height of 100 gives yDiff 0.8 and scale 0.2,
        // and reaching the target gives scale 1.
        float yDiff = ((entity.transform.position.y - catController.targetPosition.y) / distanceAB) * 4;
        float scaleAmount = 1 - yDiff;
        catController.shadow.transform.localScale = new Vector3(scaleAmount, scaleAmount, scaleAmount);
    }
}
