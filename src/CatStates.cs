/*
 * Base class for every cat state. The constructor fetches each cat-type controller from the
 * entity, and Unity returns null for missing components. States use those null checks to tell
 * love, bomb and duplicated cats apart. The shared helpers find eligible sims on the cat's floor,
 * pick a target and apply area effects: attracting, stunning and destroying cats. They read and
 * write shared game-manager lists and sim stats, so one cat's choice changes what the other cats
 * see.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CatStates : FSMState
{
    protected CatController catController;
    protected LoveCatController loveCatController;
    protected DuplicatorCatController duplicatorCatController;
    protected DuplicatedCatController duplicatedCatController;
    protected BombCatController bombCatController;
    protected SkeletonAnimation sklAnim;
    protected CharacterController cc;

    protected string currentAnimation;

    /// <summary>
    /// Components are fetched once, so a component added after the state is built is never seen.
    /// </summary>
    public CatStates(GameObject entity, int id) : base(entity, id)
    {
        catController = entity.GetComponent<CatController>();
        loveCatController = entity.GetComponent<LoveCatController>();
        duplicatorCatController = entity.GetComponent<DuplicatorCatController>();
        duplicatedCatController = entity.GetComponent<DuplicatedCatController>();
        bombCatController = entity.GetComponent<BombCatController>();
        sklAnim = entity.GetComponent<SkeletonAnimation>();
        cc = entity.GetComponent<CharacterController>();
    }

    public override void UpdateState()
    {
    }

    /// <summary>
    /// A sim qualifies only if it is not infected, not being infected, has no cat attached, is on
    /// the same floor as this cat and is not falling.
    /// </summary>
    public List<SimController> DetectCleanSims()
    {
        List<SimController> listSims = new List<SimController>();
        SimController sc;
        for (int i = 0; i < GameManager.Instance.ListSims.Count; i++)
        {
            sc = GameManager.Instance.ListSims[i].GetComponent<SimController>();
            if (!sc.Stats.IsInfecting && !sc.Stats.Infected && GameManager.Instance.ListSims[i].GetComponent<CatAttacher>().cat == null && sc.Stats.Number_Floor == catController.floor && sc.Stats.CurrentState != SimController.State.SIM_FALL)
            {
                listSims.Add(GameManager.Instance.ListSims[i]);
            }
        }
        return listSims;
    }
    /// <summary>
    /// Applies the same filter but keeps only sims on the facing side. A dir below 0 keeps sims to
    /// the left and above 0 keeps sims to the right. A dir of 0 returns an empty list.
    /// </summary>
    public List<SimController> DetectCleanSims(int dir)
    {
        List<SimController> listSims = new List<SimController>();
        SimController sc;
        for (int i = 0; i < GameManager.Instance.ListSims.Count; i++)
        {
            if (null != GameManager.Instance.ListSims[i])
            {
                if ((dir < 0 && GameManager.Instance.ListSims[i].transform.position.x < entity.transform.position.x) || (0 < dir && entity.transform.position.x < GameManager.Instance.ListSims[i].transform.position.x))
                {
                    sc = GameManager.Instance.ListSims[i].GetComponent<SimController>();
                    if (!sc.Stats.IsInfecting && !sc.Stats.Infected && GameManager.Instance.ListSims[i].GetComponent<CatAttacher>().cat == null && sc.Stats.Number_Floor == catController.floor && sc.Stats.CurrentState != SimController.State.SIM_FALL)
                    {
                        listSims.Add(GameManager.Instance.ListSims[i]);
                    }
                }
            }
        }
        return listSims;
    }

    /// <summary>
    /// Appends to listSims, and returns that same list, each entry of listSimsAux that is neither
    /// infected nor being infected. A null listSimsAux leaves the list unchanged.
    /// </summary>
    List<SimController> SumListSimsAux(List<SimController> listSims, List<SimController> listSimsAux)
    {
        if (listSimsAux != null)
        {
            for (int i = 0; i < listSimsAux.Count; i++)
            {
                if (!listSimsAux[i].Stats.Infected && !listSimsAux[i].Stats.IsInfecting)
                    listSims.Add(listSimsAux[i]);
            }
        }

        return listSims;
    }

    /// <summary>
    /// A negative dir gives the default rotation. Any other dir, including 0, rotates 180 degrees
    /// about Y to mirror the cat.
    /// </summary>
    public void UpdateRotation()
    {
        if(catController.dir < 0)
        {
            entity.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            entity.transform.rotation = Quaternion.Euler(Vector3.up * 180);
        }
    }

    public void SetAnimation(CatController.Animations anim)
    {
        // The enum member's name is used as the animation name, so enum names must match the
        // skeleton's animation names.
        sklAnim.animationName = anim.ToString();
    }

    /// <summary>
    /// Duplicated cats only search in the direction they are facing.
    /// </summary>
    protected void LookForSim()
    {
        List<SimController> listSims;

        if(duplicatedCatController != null)
            listSims = DetectCleanSims(catController.dir);
        else
            listSims = DetectCleanSims();

        // Picks the nearest sim. Example: sims at distances 30 and 12 with distanceAttack 20
        // select the one at 12, because it is within range.
        if (listSims.Count > 0)
        {
            float minDist = catController.GetDistance2D(entity.transform.position, listSims[0].transform.position);
            SimController simSelected = listSims[0];
            for (int i = 0; i < listSims.Count; i++)
            {
                if (catController.GetDistance2D(entity.transform.position, listSims[i].transform.position) < minDist)
                {
                    minDist = catController.GetDistance2D(entity.transform.position, listSims[i].transform.position);
                    simSelected = listSims[i];
                }
            }
            // Setting IsInfecting removes the sim from every other cat's search results, so two
            // cats cannot claim the same sim. The controller reacts to targetSim on its next
            // Update.
            if (minDist < catController.distanceAttack && simSelected.GetComponent<CatAttacher>().cat == null)
            {
                catController.targetSim = simSelected.gameObject;
                simSelected.Stats.IsInfecting = true;
            }
        }
    }

    /// <summary>
    /// Distance is measured from a point raised by the collider radius. The sim receives the cat's
    /// unraised x,y position and loveCatController's own attraction distance, so this method needs
    /// a LoveCatController on the entity.
    /// </summary>
    protected void AttractSim(float distanceAttraction)
    {
        List<SimController> listSims = DetectCleanSims();
        if (listSims.Count > 0)
        {
            if (listSims.Count > 0)
            {
                for (int i = 0; i < listSims.Count; i++)
                {
                    if (catController.GetDistance2D(entity.transform.position + Vector3.up * cc.radius, listSims[i].transform.position) < distanceAttraction)
                    {
                        Vector2 loveCatPos = new Vector2(entity.transform.position.x, entity.transform.position.y);
                        listSims[i].SetLoveCat(loveCatPos, loveCatController.distanceAttraction);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every sim that passes the search filter and is within distanceStun of the raised point is
    /// stunned.
    /// </summary>
    protected void StunSims(float distanceStun)
    {
        List<SimController> listSims = DetectCleanSims();
        if (listSims.Count > 0)
        {
            if (listSims.Count > 0)
            {
                for (int i = 0; i < listSims.Count; i++)
                {
                    if (catController.GetDistance2D(entity.transform.position + Vector3.up * cc.radius, listSims[i].transform.position) < distanceStun)
                    {
                        listSims[i].Stunned();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Works directly on the shared floor-cat list, so each destroyed cat is also removed for every
    /// other user of that list.
    /// </summary>
    protected void DestroyCats(float distanceExplode)
    {
        List<Transform> listCats = GameManager.Instance.SettingCats.ListCatsFloor;
        if (listCats.Count > 0)
        {
            if (listCats.Count > 0)
            {
                for (int i = 0; i < listCats.Count; i++)
                {
                    if (catController.GetDistance2D(entity.transform.position + Vector3.up * cc.radius, listCats[i].transform.position) < distanceExplode)
                    {
                        listCats[i].GetComponent<CatController>().DestroyCat();
                        listCats.RemoveAt(i);
                        // Steps the index back after RemoveAt so the next cat is not skipped.
                        i--;
                    }
                }
            }
        }
    }
}
