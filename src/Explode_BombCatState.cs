/*
 * Counts down from entry and then blows up the bomb cat, stunning sims and destroying other cats
 * in the explosion radius.
 */
using System.Collections.Generic;
using UnityEngine;

public class Explode_BombCatState : CatStates
{
    public Explode_BombCatState(GameObject entity, int id) : base(entity, id)
    {
    }
    

    public override void Enter()
    {
        bombCatController.startTime_DelayExplosion = Time.time;
        SetAnimation(CatController.Animations.bomb);
    }

    public override void UpdateState()
    {
        // The explosion waits delayExplosion seconds from Enter.
        if(bombCatController.startTime_DelayExplosion + bombCatController.delayExplosion < Time.time)
        {
            bombCatController.Explode();
            StunSims(bombCatController.distanceExplosion);
            // The cat removes itself from the shared floor list before DestroyCats, so the sweep
            // does not reach this cat again.
            GameManager.Instance.SettingCats.ListCatsFloor.Remove(entity.transform);
            DestroyCats(bombCatController.distanceExplosion);
        }
        UpdateRotation();
    }
    public override void Exit()
    {
    }
}
