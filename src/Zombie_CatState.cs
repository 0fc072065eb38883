/*
 * Keeps a cat attached to its sim while the infection completes. Once the sim is infected the cat
 * leaves the floor count, and if the sim falls first the cat is destroyed.
 */
using UnityEngine;

public class Zombie_CatState : CatStates
{
    private SimController simController;
    private bool firstTime = true;
    public Zombie_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        firstTime = true;
        SetAnimation(CatController.Animations.zombie);
        catController.shadow.SetActive(false);
        entity.GetComponent<ConfigZ>().enabled = false;
        // The sim controller is cached from targetSim at entry, so a later change of target is not
        // followed.
        simController = catController.targetSim.GetComponent<SimController>();
    }

    public override void UpdateState()
    {
        // firstTime limits the checks to the frames before the infection completes.
        if (firstTime && null != simController)
        {
            if (simController.Stats.Infected)
            {
                GameManager.Instance.SettingCats.RemoveCatFloor(entity.transform);
                firstTime = false;
            }
            else if(simController.Stats.CurrentState == SimController.State.SIM_FALL)
            {
                catController.DestroyCat();
            }
        }
    }

    public override void Exit()
    {
    }
}
