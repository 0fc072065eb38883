/*
 * Runs a cat that falls or starts in place, lands, idles briefly and then explodes. Start builds a
 * state machine whose states read and write this component's public timing fields, and Update
 * picks the state each frame. The idle state stamps startTime_StartCountDown, which Update reads
 * to switch to the bomb state. The bomb state stamps startTime_DelayExplosion and calls Explode
 * once the delay has passed. Example with the defaults: idle entered at t=10 gives the bomb state
 * after t=10.5 and the explosion after t=12.5.
 */
using UnityEngine;

public class BombCatController : CatController
{
    //Effects
    public GameObject bombCatEffect;
    //Sound
    public AudioClip explosionCat;

    // Use this for initialization
    void Start()
    {
        Initialize();
        // Initialize runs first so the fields it sets up exist before the state constructors fetch
        // this object's components.
        InitializeFSM();
    }

    void InitializeFSM()
    {
        fsm = new FSMSystem();

        // A cat placed at level start skips the fall state and only shows its helper circle. The
        // fall state used here is the love-cat variant, which does not infect sims.
        if(!startInGame)
            fsm.AddState(new Fall_LoveCatState(this.gameObject, (int)FSM_State.FALL));
        else
            helperCircle.SetActive(true);

        fsm.AddState(new Idle_BombCatState(this.gameObject, (int)FSM_State.IDLE));
        fsm.AddState(new Land_CatState(this.gameObject, (int)FSM_State.LAND));
        fsm.AddState(new Explode_BombCatState(this.gameObject, (int)FSM_State.BOMB));
    }

    // Update is called once per frame
    void Update()
    {
        // The landing is timed from the first frame the cat is within 10 units of targetPosition
        // while it is falling or landing.
        if((fsm.CurrentStateID == (int)FSM_State.LAND || fsm.CurrentStateID == (int)FSM_State.FALL) && Vector2.Distance(targetPosition, transform.position) < 10)
        {
            // A negative startTimeAnimation means the landing has not started yet. Stamping the
            // time here makes the switch to LAND happen only once.
            if (startTimeAnimation < 0)
            {
                fsm.ChangeState((int)FSM_State.LAND);
                startTimeAnimation = Time.time;
            }
            // After timeLanding seconds in LAND the cat goes idle, and Idle_BombCatState.Enter
            // starts the countdown.
            if (startTimeAnimation + timeLanding < Time.time)
            {
                fsm.ChangeState((int)FSM_State.IDLE);
            }
        }
        else if (fsm.CurrentStateID == (int)FSM_State.IDLE && startTime_StartCountDown + startCountDown < Time.time)
        {
            fsm.ChangeState((int)FSM_State.BOMB);
        }

        fsm.UpdateState();
        currentState = fsm.CurrentStateID;
    }

    /// <summary>
    /// Opens every crack in the game manager's list that lies within distanceExplosion of the cat,
    /// then plays the sound, spawns the effect and shakes the camera. Unity delays Destroy until
    /// the end of the frame, so the calling state can still stun sims and destroy nearby cats
    /// afterwards.
    /// </summary>
    public void Explode()
    {
        for (int i = 0; i < GameManager.Instance.ListCracks.Count; i ++)
        {
            if (GetDistance2D(GameManager.Instance.ListCracks[i].transform.position, transform.position) < distanceExplosion)
            {
                GameManager.Instance.ListCracks[i].Open();
            }
        }

        GameManager.Instance.Sound_Manager.PlaySoundEffect(explosionCat);
        Instantiate(bombCatEffect, transform.position, Quaternion.identity);
        CameraController.Instance.ActiveVibration();
        Destroy(this.gameObject);
    }

    public float distanceExplosion = 2f;

    public float startCountDown = 0.5f;
    /// <summary>
    /// The two stamps are runtime-only and are not saved by Unity. The value -1 marks a timer that
    /// has not started.
    /// </summary>
    [System.NonSerialized]
    public float startTime_StartCountDown = -1f;


    public float delayExplosion = 2f;
    [System.NonSerialized]
    public float startTime_DelayExplosion = -1f;

    /// <summary>
    /// Draws the explosion radius in cyan and the attack radius in red in the editor, both around
    /// the CharacterController centre.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;

        Gizmos.DrawWireSphere(transform.position + GetComponent<CharacterController>().center, distanceExplosion);
        Gizmos.color = Color.red;

        Gizmos.DrawWireSphere(transform.position + GetComponent<CharacterController>().center, distanceAttack);

    }
}
