/*
 * On entry, turns a duplicator cat into its zombie form and spawns its copies. The state does
 * nothing after entry.
 */
using UnityEngine;

public class Zombie_DuplicatorCatState : CatStates
{
    public Zombie_DuplicatorCatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        GameManager.Instance.SettingCats.RemoveCatFloor(entity.transform);
        SetAnimation(CatController.Animations.zombie);
        catController.shadow.SetActive(false);
        // Only entities with a DuplicatorCatController spawn cats.
        if(duplicatorCatController != null)
        {
            duplicatorCatController.SpawnCats();
        }
        entity.GetComponent<ConfigZ>().enabled = false;
    }

    public override void UpdateState()
    {
    }

    public override void Exit()
    {
    }
}
