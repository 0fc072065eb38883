/*
 * Drives a cat spawned by a duplicator. It jumps out, lands, rolls forward and then chases a sim.
 * The states set targetSim through LookForSim, and Update turns that into a jump or a zombie state
 * each frame. Without a target, the cat rolls once it comes within 10 units of its landing point.
 */
using UnityEngine;

public class DuplicatedCatController : CatController
{
    // Use this for initialization
    void Start()
    {
        InitializeFSM();
    }

    void InitializeFSM()
    {
        fsm = new FSMSystem();
        fsm.AddState(new FirstJump_DuplicatedCatState(this.gameObject, (int)FSM_State.FIRSTJUMP));
        fsm.AddState(new Roll_DuplicatedCatState(this.gameObject, (int)FSM_State.ROLL));
        fsm.AddState(new Zombie_CatState(this.gameObject, (int)FSM_State.ZOMBIECAT));
        fsm.AddState(new Land_CatState(this.gameObject, (int)FSM_State.LAND));
        fsm.AddState(new Jump_CatState(this.gameObject, (int)FSM_State.JUMP));
        fsm.AddState(new Patrol_CatState(this.gameObject, (int)FSM_State.PATROL));
        fsm.AddState(new SitIdle_CatState(this.gameObject, (int)FSM_State.SITIDLE));
    }

    // Update is called once per frame
    void Update()
    {
        // While targetSim is set this request runs every frame. isZombie chooses between riding
        // the sim and jumping at it.
        if(targetSim != null)
        {
            if(isZombie)
            {
                fsm.ChangeState((int)FSM_State.ZOMBIECAT);
            }else
            {
                fsm.ChangeState((int)FSM_State.JUMP);
            }
        }else
        {
            // Only the first jump or the landing hands over to rolling, and only near
            // targetPosition, which FirstJump sets ahead of and below the cat.
            if((fsm.CurrentStateID == (int)FSM_State.LAND || fsm.CurrentStateID == (int)FSM_State.FIRSTJUMP) && Vector2.Distance(targetPosition, transform.position) < 10)
            {
                fsm.ChangeState((int)FSM_State.ROLL);
            }
        }
        fsm.UpdateState();
        currentState = fsm.CurrentStateID;
    }
}
