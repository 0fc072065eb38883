/*
 * On entry, turns a speed cat into its zombie form and makes its sim fast. The state does nothing
 * after entry.
 */
using UnityEngine;

public class Zombie_SpeedCatState : CatStates
{
    public Zombie_SpeedCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        GameManager.Instance.SettingCats.RemoveCatFloor(entity.transform);
        SetAnimation(CatController.Animations.zombie);
        catController.shadow.SetActive(false);
        // Requires targetSim to be set and to carry a SimController.
        catController.targetSim.GetComponent<SimController>().SetFastCat();
        entity.GetComponent<ConfigZ>().enabled = false;
    }

    public override void UpdateState()
    {
    }

    public override void Exit()
    {
    }
}
