/*
 * Plays the two-part landing animation and registers the cat on the floor. Love cats start
 * attracting sims while they land.
 */
using UnityEngine;

public class Land_CatState : CatStates
{
    float startTimeAnimationPart1;
    float timeAnimationPart1 = 1.17f;
    public Land_CatState(GameObject entity, int id) : base(entity, id)
    {
    }

    public override void Enter()
    {
        SetAnimation(CatController.Animations.land01_part1);
        startTimeAnimationPart1 = Time.time;
        catController.helperCircle.SetActive(true);
        GameManager.Instance.SettingCats.AddCat(entity.transform);
    }

    public override void UpdateState()
    {
        // Part two starts 1.17 seconds after entry. Setting the stamp to -1 makes the switch
        // happen once.
        if ( 0 < startTimeAnimationPart1 && startTimeAnimationPart1 + timeAnimationPart1 < Time.time)
        {
            startTimeAnimationPart1 = -1;
            SetAnimation(CatController.Animations.land01_part2);
        }
        if(loveCatController != null)
        {
            AttractSim(loveCatController.distanceAttraction);
        }
    }

    public override void Exit()
    {
    }
}
