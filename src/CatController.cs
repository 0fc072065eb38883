/*
 * Runs one cat's behaviour through an FSM whose states are keyed by the State enum's integer ids.
 * Start registers the states, adding a falling state only for cats not placed in the game. Each
 * Update chooses a state: a set targetSim forces JUMP or ZOMBIE by isZombie; otherwise a falling
 * cat near targetPosition plays LAND for timeLanding seconds, and random idle modes then rotate on
 * timers. The FSM then updates. LateUpdate removes cats far outside the camera's static limits and
 * syncs shadow depth and floor. InfectSim and DestroyCat handle contact with a sim and the cat's
 * death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a cat through its FSM states, registered under the State enum's ids.
/// </summary>
public class CatController : MonoBehaviour
{
    [System.NonSerialized]
    public FSMSystem fsm;

    private ConfigZ configZ;

    /// <summary>
    /// Copy of the FSM's current id, written at the end of each Update.
    /// </summary>
    public int currentState;

    public bool isZombie = false;

    [System.NonSerialized]
    public Vector3 targetPosition;
    
    /// <summary>
    /// Set to 1 on levels with various heights unless the cat starts in game. It is copied to
    /// ConfigZ every LateUpdate and used to match sims on the same floor.
    /// </summary>
    public int floor = 0;

    public float fallSpeed = 600f;

    public float jumpSpeed = 400f;
    
    public float speed = 75f;

    public int dir = -1; // 1 right, -1 left

    public GameObject shadow;

    public GameObject deadParticles;

    public float distanceAttack = 80f;

    /// <summary>
    /// Once set, Update requests JUMP every frame, or ZOMBIE when isZombie is true.
    /// </summary>
    public GameObject targetSim;

    public Vector3 destinationPatrol;

    public GameObject helperCircle;

    public AudioClip meowCat;

    public AudioClip deadCat;

    public enum State
    {
        IDLE, FALL, LAND, JUMP, ZOMBIE, DEAD, PATROL, SIT,
        EXPLODE
    }

    public enum Animations
    {
        fall01,
        idle,
        jump,
        land01_part1,
        land01_part2,
        sitDown,
        sitIdle,
        sitIdle_lickBalls,
        sitIdle_lickLeg,
        sitUp,
        zombie,
        walk,
        sleep,
        bomb
    }

    /// <summary>
    /// Seconds between entering LAND and switching to IDLE.
    /// </summary>
    protected float timeLanding = 1.47F;

    /// <summary>
    /// Negative until landing starts and never reset here, so the landing sequence runs only once.
    /// </summary>
    protected float startTimeAnimation = -1F;

    //RareIdle
    public enum RareIdle
    {
        IDLE, PATROL, SIT
    }

    public enum RareIdle1
    {
        IDLE, PATROL, SIT
    }

    protected RareIdle currentRareIdle = RareIdle.IDLE;

    public float distancePatrol = 160F;

    /// <summary>
    /// Prevents a second timer from starting while one is running.
    /// </summary>
    protected bool timerRareIdleStarted = false;

    /// <summary>
    /// Upper bound of the idle timer; the lower bound is half of it.
    /// </summary>
    public float delayBetweenRareIdle = 5F;

    //influence in the game
    public bool startInGame = false;

    //temporary implementation
    public bool instantZombie = false;

	// Use this for initialization
	void Awake()
	{
	    configZ = GetComponent<ConfigZ>();
	}

    void Start()
    {
        Initialize();
        InitializeFSM();
    }

    protected void Initialize()
    {
        if (GameManager.Instance.SetupInitLevel.VariousHeights && 
            !startInGame)
        {
            floor = 1;
        }
    }

    private void InitializeFSM()
    {
        fsm = new FSMSystem();

        // Cats with startInGame get no FALL state and show helperCircle instead.
        if (!startInGame)
        {
            fsm.AddState(new Fall_CatState(this.gameObject, (int)State.FALL));
        }
        else
        {
            helperCircle.SetActive(true);
        }

        fsm.AddState(new Idle_CatState(this.gameObject, (int)State.IDLE));
        fsm.AddState(new Zombie_CatState(this.gameObject, (int)State.ZOMBIE));
        fsm.AddState(new Land_CatState(this.gameObject, (int)State.LAND));
        fsm.AddState(new Jump_CatState(this.gameObject, (int)State.JUMP));
        fsm.AddState(new Patrol_CatState(this.gameObject, (int)State.PATROL));
        fsm.AddState(new SitIdle_CatState(this.gameObject, (int)State.SIT));
    } 

	// Update is called once per frame
	void Update ()
	{
	    if (targetSim != null)
	    {
	        if (isZombie)
	        {
	            fsm.ChangeState((int)State.ZOMBIE);
	        }
	        else
	        {
	            fsm.ChangeState((int)State.JUMP);
	        }
	    }
        else
	    {
            // Within 10 units, the first frame enters LAND and stores the time.
            if ((fsm.CurrentStateID == (int)State.LAND || 
                fsm.CurrentStateID == (int)State.FALL) && 
                Vector2.Distance(targetPosition, transform.position) < 10f)
            {
                if (startTimeAnimation < 0F)
                {
                    fsm.ChangeState((int)State.LAND);
                    startTimeAnimation = Time.time;
                }

                // If landing starts at t = 10 s, IDLE is requested from the first frame after
                // 11.47 s.
                if (startTimeAnimation + timeLanding < Time.time)
                {
                    //jump between initial idle or basic idle
                    currentRareIdle = RareIdle.IDLE;
                    fsm.ChangeState((int)State.IDLE);
                }
            }
            else if (fsm.CurrentStateID != (int)State.FALL && fsm.CurrentStateID != (int)State.LAND)
            {
                switch (currentRareIdle)
                {
                    case RareIdle.IDLE:
                        fsm.ChangeState((int)State.IDLE);

                        if (!timerRareIdleStarted)
                        {
                            timerRareIdleStarted = true;
                            // With the default delay of 5 the timer waits 2.5 to 5 s, then picks
                            // the next mode.
                            StartCoroutine(TimerChangeRareIdle(Random.Range((delayBetweenRareIdle / 2), 
                                delayBetweenRareIdle)));
                        }
                        break;
                    case RareIdle.PATROL:
                        fsm.ChangeState((int)State.PATROL);

                        // Patrol has no timer: getting within 10 units of destinationPatrol
                        // switches mode at once.
                        if (GetDistance2D(this.transform.position, destinationPatrol) < 10f)
                        {
                            fsm.ChangeState((int)State.IDLE);

                            InitializeRareIdle();
                        }
                        break;
                    case RareIdle.SIT:
                        fsm.ChangeState((int)State.SIT);

                        if (!timerRareIdleStarted)
                        {
                            timerRareIdleStarted = true;
                            StartCoroutine(TimerChangeRareIdle(Random.Range((delayBetweenRareIdle / 2f),
                                delayBetweenRareIdle)));
                        }
                        break;
                }
            }
	    }

        fsm.UpdateState();

        currentState = fsm.CurrentStateID;
	}

    public void InfectSim()
    {
        // Set before the shield check, so the cat becomes a zombie even when the sim is shielded.
        isZombie = true;

        if (targetSim != null)
        {

            // A shield is used up instead of an infection: the sim stops infecting and this cat
            // dies.
            if (targetSim.GetComponent<SimController>().Stats.HasShield)
            {
                targetSim.GetComponent<SimController>().RemoveShield();

                //after this time the sim is not infecting
                targetSim.GetComponent<SimController>().Stats.IsInfecting = false;

                targetSim = null;
                DestroyCat();
            }
            else if (targetSim.GetComponent<SimController>().InfectedSimByCat(instantZombie))
            {
                targetSim.GetComponent<CatAttacher>().AttachCat(this.gameObject);
            }
        }
    }

    protected void InitializeRareIdle()
    {
        int randomCurrentRareIdle;

        // Values 0 to 4 are drawn until the value differs from the current mode; 0 maps to IDLE,
        // 1 to PATROL and 2 to 4 to SIT.
        do
        {
            // Draws 3 and 4 never equal a defined mode, so from SIT the odds are IDLE 1/4, PATROL
            // 1/4 and SIT 2/4, while from IDLE they are PATROL 1/4 and SIT 3/4.
            randomCurrentRareIdle = Random.Range(0, 5);
        } while (currentRareIdle == (RareIdle)randomCurrentRareIdle);

        if (randomCurrentRareIdle == 0)
        {
            currentRareIdle = RareIdle.IDLE;
        }
        else if (randomCurrentRareIdle == 1)
        {
            currentRareIdle = RareIdle.PATROL;
        }
        else
        {
            currentRareIdle = RareIdle.SIT;
        }
    }

    /// <summary>
    /// With a left boundary at -1000 the cat is removed below x = -1142, or below -967 when heights
    /// vary, because minX was already narrowed by 175. Destroy takes effect after the frame, so the
    /// rest of this method still runs.
    /// </summary>
    protected void LateUpdate()
    {
        //destroy cat in the cat boundaries case: don't detect a boundary in cat range
        if (transform.position.x < CameraController.minX - 175f || 
            CameraController.maxX + 175f < transform.position.x)
        {
            Destroy(gameObject);
        }


        if (!isZombie)
        {
            ControlZPositionShadow();
        }

        configZ.Number_Floor = floor;
    }

    /// <summary>
    /// The shadow's local z flips between -0.1 and 0.1 with facing; a dir of 0 counts as left.
    /// </summary>
    protected void ControlZPositionShadow()
    {
        if (0 < dir)
        {
            shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x,
            shadow.transform.localPosition.y, -0.1f);
        }
        else
        {
            shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x,
            shadow.transform.localPosition.y, 0.1f);
        }
    }

    protected IEnumerator TimerChangeRareIdle(float secs)
    {
        yield return new WaitForSeconds(secs);

        timerRareIdleStarted = false;

        InitializeRareIdle();
    }

    /// <summary>
    /// Ignores z.
    /// </summary>
    public float GetDistance2D(Vector3 pos1, Vector3 pos2)
    {
        return Vector2.Distance(new Vector2(pos1.x,
                    pos1.y), new Vector2(pos2.x, pos2.y));
    }

    public void DestroyCat()
    {
        Instantiate(deadParticles, transform.position, Quaternion.identity);

        // distance cat check..deactivate sim in this attraction secs
        if (GetComponent<LoveCatController>())
        {
            // Only love cats release nearby sims from their attraction before dying.
            NotAttractSim(GetComponent<LoveCatController>().distanceAttraction);
        }
        //play cat dead sound
        GameManager.Instance.Sound_Manager.PlaySoundEffect(deadCat);

        // Particles and sound are started before this, so they outlive the cat.
        Destroy(gameObject);
    }

    /// <summary>
    /// Distance is taken from a point raised by the CharacterController radius and compared with
    /// the LoveCatController's distanceAttraction; candidates come from DetectCleanSimsAux.
    /// </summary>
    private void NotAttractSim(float distanceAttraction)
    {
        List<SimController> listAux = DetectCleanSimsAux();

        if (0 < listAux.Count)
        {
            if (0 < listAux.Count)
            {
                for (int i = 0; i < listAux.Count; i++)
                {
                    if (GetDistance2D(transform.position +
                        (Vector3.up) * GetComponent<CharacterController>().radius,
                        listAux[i].transform.position) <
                        GetComponent<LoveCatController>().distanceAttraction)
                    {
                        Vector2 posDestination = new Vector2(transform.position.x, transform.position.y);
                        listAux[i].removeEffectLoveCat();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds a new list of sims on this cat's floor that are not infecting, not infected, carry no
    /// cat and are not falling; an empty ListSims gives an empty list.
    /// </summary>
    public List<SimController> DetectCleanSimsAux()
    {

        List<SimController> listSimsAux = new List<SimController>();

        for (int i = 0; i < GameManager.Instance.ListSims.Count; i++)
        {
            SimController simController = GameManager.Instance.ListSims[i].GetComponent
                    <SimController>();

            if (!simController.Stats.IsInfecting && !simController.Stats.Infected &&
                (GameManager.Instance.ListSims[i].GetComponent<CatAttacher>().cat == null) &&
                simController.Stats.Number_Floor == floor && 
                simController.Stats.CurrentState != SimController.State.SIM_FALL)
            {
                listSimsAux.Add(GameManager.Instance.ListSims[i]);
            }
        }

        return listSimsAux;
    }

    /// <summary>
    /// Red shows the attack radius and green the patrol radius, both around the controller's
    /// centre.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position +
            this.GetComponent<CharacterController>().center, distanceAttack);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position +
            this.GetComponent<CharacterController>().center, distancePatrol);
    }

}
