/*
 * Drives one character in a side-scrolling outbreak game: a civilian, a police officer or a
 * zombie, each run by a finite-state machine keyed by the State enum. Unity calls Start once to
 * build the machine and apply the inspector setup, Update each frame to step the active state and
 * run this class's detection and bookkeeping, and LateUpdate to snap the position to the floor
 * band, clear links to dying sims and check level bounds. Sims see each other through the
 * SimChase, SimHunted and SimZombie references in SimStats, which this class sets and clears on
 * both ends of a pairing. Infection moves a civilian through a timed progress bar into a zombie,
 * and updates shared counters on GameManager.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(CharacterController))]
public class SimController : MonoBehaviour {

	#region global variables

	/// <summary>
	/// Each value doubles as the integer ID of an FSM state: InitializeFSM registers one state
	/// object per value, and Update casts FSMSim.CurrentStateID back to this enum, so values and
	/// registered IDs must stay in step. C_ states are civilians and police, Z_ states are zombies.
	/// </summary>
	public enum State

	{
		INFECT_CAT			= 0,
		INFECT_ZOMBIE		= 1,
		SIM_FALL			= 2,
		C_IDLE 				= 3,
		C_PATROL_DISTANCE	= 4,
		C_WARN				= 5,
		C_ALERT				= 6,
		C_SHOOT				= 7,
		Z_IDLE 				= 8,
		Z_HUNT 				= 9,
		Z_CHASE 			= 10,
		Z_ATTACK 			= 11,
		Z_HURT 				= 12,
		Z_DEATH 			= 13,
		STUNNED				= 14,
		INACTIVE			= 15
	}
	
	/// <summary>
	/// Ids idle state.
	/// </summary>
	public enum TIDLE{
		IDLE_NORMAL			= 0,
		IDLE_TALKING		= 1,
		IDLE_SIGNAL			= 2
	}

	public enum TOfficer{
		OFFICER_NONE		= 0,
		OFFICER_COMMON		= 1,
		OFFICER_FALL		= 2,
		OFFICER_SPECIAL_ENFORCEMENT		= 3
	}

	/// <summary>
	/// What direction the civil is going to.
	/// </summary>
	public enum DirectionType{
		LEFT 			= 0,
		RIGHT			= 1
	};

	public enum VerticalDirectionType{
		UP 		= 0,
		DOWN	= 1
	}

	/// <summary>
	/// What type of civil are going to spawn
	/// </summary>
	public enum Skin {
		NONE_SKIN 			= 0,
		BUSINESS_SKIN 		= 1,
		GEEK_SKIN 			= 2,
		MUSIC_SKIN 			= 3,
		MOBILE_SKIN			= 4,
		POLY_SKIN			= 5,
		LEADER_SKIN			= 6
	};

	/// <summary>
	/// Runtime status of the sim, shown in the inspector. The Infected flag decides whether the
	/// zombie or the civilian branch of the per-frame logic runs, and several methods compare IDSim
	/// to tell whether two references point at the same sim.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Sim stats.
	/// </summary>
	public class SimStats{
		
		// States
		public State CurrentState;
		public DirectionType CurrentDirection;
		public int IDSim			= 0;
		/// <summary>
		/// On a zombie, SimChase holds the civilian it is chasing; on a civilian, SimHunted holds
		/// the zombie chasing it. findCivilByDistance sets both ends together, and most code that
		/// clears one clears the other.
		/// </summary>
		public SimController SimChase;
		public SimController SimHunted;
		/// <summary>
		/// For civilians and police, the zombie they have spotted or been told about; bullets are
		/// aimed at it in updateBullet.
		/// </summary>
		public SimController SimZombie;
		/// <summary>
		/// Set only for special-enforcement police when a cat is nearer than any zombie;
		/// updateBullet targets it when SimZombie is null.
		/// </summary>
		public Transform CatChasePoly;
		public TIDLE TypeIdle		= TIDLE.IDLE_NORMAL;
		public TOfficer TypeOfficer	= TOfficer.OFFICER_NONE;
		public Skin TSkin			= Skin.NONE_SKIN;
		//
		
		/// <summary>
		/// Gets or sets the speed movement of the civil.
		/// </summary>
		/// <value>The speed movement.</value>
		public float SpeedMovement 						= 0.0f;
		
		public bool Infected {
			get {return infected;}
			set {infected = value;}
		}
		/// <summary>
		/// Public backing field, so writing it directly bypasses the Infected property.
		/// </summary>
		public bool infected							= false;
		
		public bool IsInfecting {
			get {return isInfecting;}
			set {isInfecting = value;}
		}
		private bool isInfecting						= false;


		public DirectionType Direction {
			get {return direction;}
			set {direction = value;}
		}
		private DirectionType direction					= DirectionType.LEFT;

		public VerticalDirectionType VDirection {
			get {return vDirection;}
			set {vDirection = value;}
		}
		private VerticalDirectionType vDirection		= VerticalDirectionType.UP;

		public bool Idle {
			get { return idle; }
			set { idle = value; }
		}
		private bool idle								= true;

		public bool OutsideScenery {
			get { return outsideScenery; }
			set { outsideScenery = value; }
		}
		public bool outsideScenery						= false;

		/// <summary>
		/// Lives and HasShield are read here only through HasShield: a shielded sim loses the
		/// shield instead of being stunned, see Stunned and RemoveShield.
		/// </summary>
		public int Lives								= 2;
		public bool HasShield 							= false;
		/// <summary>
		/// 0 for the ground band and 1 for the upper band, set by checkFloor and passed to ConfigZ
		/// to clamp y and z.
		/// </summary>
		public int Number_Floor 						= 0;
	};
	/// <summary>
	/// Configuration of the simulator stats.
	/// </summary>
	public SimStats Stats;

	/// <summary>
	/// IntialState is the inspector choice applied by Start; InitState keeps a copy that C_SHOOT
	/// falls back to when its target zombie falls.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting initial civil.
	/// </summary>
	public class SettingInitSim{
		public State IntialState;
		private State initState;
		public State InitState{
			get {return initState;}
			set {initState = value;}
		}
		public DirectionType InitialDirection 	= DirectionType.RIGHT;
	};
	/// <summary>
	/// Setup of the initial setting of the civil.
	/// </summary>
	public SettingInitSim SetupInitSim;

	/// <summary>
	/// Not marked Serializable, so Unity does not show or save it; the field initializer below is
	/// what gives it an instance.
	/// </summary>
	public class SettingSimFall{
		public float DistanceFall{
			get { return distanceFall;}
			set { distanceFall = value;}
		}
		private float distanceFall							= 90.0f;


		public int CurrentFloor {
			get { return currentFloor;}
			set { currentFloor = value;}
		}
		private int currentFloor							= 0;

		public bool IsOutsideBunker {
			get { return isOutsideBunker;}
			set { isOutsideBunker = value;}
		}
		private bool isOutsideBunker						= false;
	};
	public SettingSimFall SetupSimFall	= new SettingSimFall();

	/// <summary>
	/// DistanceSearchWarn is the search radius for civilians spotting zombies, zombies spotting
	/// civilians, and infected sims warning neighbours.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting alert sim.
	/// </summary>
	public class SettingAlertSim{

		/// <summary>
		/// Gets or sets the direction warning.
		/// </summary>
		/// <value>The direction warning.</value>
		public DirectionType DirectionWarn{
			get {return directionWarn;}
			set {directionWarn = value;}
		}
		private DirectionType directionWarn 		= DirectionType.LEFT;

		/// <summary>
		/// Gets or sets the algorithm input to use for finding others civils.
		/// </summary>
		/// <value>The input to use for searching.</value>
		public float DistanceSearchWarn				= 150.0f;
	};
	/// <summary>
	/// Setting for alert of the other sims.
	/// </summary>
	public SettingAlertSim SetupAlertSim;

	[System.Serializable]
	/// <summary>
	/// Setting sim patrol.
	/// </summary>
	public class SettingSimPatrol{
		public float DistancePatrol;
		public float TimeWaitPatrol;
	};
	/// <summary>
	/// Setting for sim patrol.
	/// </summary>
	public SettingSimPatrol SetupSimPatrol;

	/// <summary>
	/// Z_DEATH uses these fields: a cloud is spawned once and, after DeltaTimeShowCloud seconds
	/// counted in UpdateTimeShowCloud, removed together with the sim. IsEndCloud stops that
	/// sequence from running twice.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting zombie sim.
	/// </summary>
	public class SettingZombieSim{
		public GameObject ZombieCloudPrefab;

		public GameObject InstZCloudPrefab {
			get { return instanceZCloudPrefab;}
			set { instanceZCloudPrefab = value;}
		}
		private GameObject instanceZCloudPrefab;

		public bool IsEndCloud {
			get { return isEndCloud;}
			set { isEndCloud = value;}
		}
		private bool isEndCloud 						= false;

		public float UpdateTimeShowCloud {
			get { return updateTimeShowCloud;}
			set { updateTimeShowCloud = value;}
		}
		private float updateTimeShowCloud 				= 0.0f;


		public float DeltaTimeShowCloud {
			get { return deltaTimeShowCloud;}
			set { deltaTimeShowCloud = value;}
		}
		private float deltaTimeShowCloud				= 1.0f;
	};
	public SettingZombieSim SetupZombieSim;

	/// <summary>
	/// Movement speeds per behaviour, read by the state objects; SetFastCat raises the zombie hunt
	/// and chase speeds by BonusSpeed.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Sims settings
	/// </summary>
	public class SettingsSim
	{
		/// <summary>
		/// Gets or sets the shadow sim.
		/// </summary>
		/// <value>The shadow sim Transform.</value>
		public Transform ShadowSim {
			get { return shadowSim;}
			set { shadowSim = value;}
		}
		private Transform shadowSim;

		public HelperCircleWarning HelperCircleWarn;

		public float Idle_Speed 						= 0.0f;
		public float Fall_Speed 						= 175.0f;
		public float C_Patrol_Speed						= 70.0f;
		public float C_Warn_Speed						= 120.0f;
		public float Z_Hunt_Speed						= 80.0f;
		public float Z_Chase_Speed						= 140.0f;
		public float BonusSpeed							= 30.0f;	
		
	};
	/// <summary>
	/// Configuration of the simulator.
	/// </summary>
	public SettingsSim Settings;
	/// <summary>
	/// Sets the fast cat.
	/// </summary>
	public void SetFastCat(){
		// Hunt speed gains BonusSpeed and chase speed gains one and a half times it, with the half
		// truncated to an int. With the defaults, hunt goes 80 to 110 and chase 140 to 185 (30 +
		// 15); a bonus of 25 would add only 12 for the half, so chase gains 37. Each call stacks
		// on the last.
		Settings.Z_Hunt_Speed		+= Settings.BonusSpeed;
		int aux						= (int)(Settings.BonusSpeed * 0.5f);
		Settings.Z_Chase_Speed 		+= Settings.BonusSpeed + aux;
	}

	/// <summary>
	/// Flags and target points for crossing a barrier, read and written by the state objects;
	/// nothing in this class touches them.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting barrier setup.
	/// </summary>
	public class SettingBarrierSim{
		private Vector3 firstTargetBar;
		private Vector3 secondTargetBar;
		private Vector3 currentTargetBar;
		private Vector3 targetBar;
		private Vector3 barrierTarget;

		public bool IsSimCrossBar {
			get {return isSimCrossBar;}
			set {isSimCrossBar = value;}
		}
		private bool isSimCrossBar 					= false;
		
		public Vector3 FirstTargetBar {
			get {return firstTargetBar;}
			set {firstTargetBar = value;}
		}


		public bool IsHasSetFirstTargetBar {
			get { return isHasSetFirstTargetBar;}
			set { isHasSetFirstTargetBar = value;}
		}
		private bool isHasSetFirstTargetBar 		= false;

		public bool IsReachFirstTargetBar {
			get { return isReachFirstTargetBar;}
			set { isReachFirstTargetBar = value;}
		}
		private bool isReachFirstTargetBar 			= false;

		public Vector3 SecondTargetBar {
			get {return secondTargetBar;}
			set {secondTargetBar = value;}
		}


		public bool IsHasSetSecondTargetBar {
			get { return isHasSetSecondTargetBar;}
			set { isHasSetSecondTargetBar = value;}
		}
		private bool isHasSetSecondTargetBar 		= false;

		public bool IsReachSecondTargetBar {
			get { return isReachSecondTargetBar;}
			set { isReachSecondTargetBar = value;}
		}
		private bool isReachSecondTargetBar 		= false;

		public Vector3 CurrentTargetBar {
			get { return currentTargetBar;}
			set { currentTargetBar = value;}
		}

		public Vector3 TargetBar {
			get { return targetBar;}
			set { targetBar = value;}
		}

		public bool IsHasSetTargetBar {
			get { return isHasSetTargetBar;}
			set { isHasSetTargetBar = value;}
		}
		private bool isHasSetTargetBar 				= false;

		public bool IsSetTargetBar {
			get { return isSetTargetBar;}
			set { isSetTargetBar = value;}
		}
		private bool isSetTargetBar 				= false;

		public bool IsReachTargetBar {
			get { return isReachTargetBar;}
			set { isReachTargetBar = value;}
		}
		private bool isReachTargetBar 				= false;

		public bool IsSetupBarrierTarget {
			get { return isSetupBarrierTarget;}
			set { isSetupBarrierTarget = value;}
		}
		private bool isSetupBarrierTarget 			= false;

		/// <summary>
		/// Setups the barrier target.
		/// </summary>
		/// <value><c>true</c> if setup barrier target; otherwise, <c>false</c>.</value>
		public bool SetupBarrierTarget {
			get { return setupBarrierTarget;}
			set { setupBarrierTarget = value;}
		}
		private bool setupBarrierTarget				= false;

		/// <summary>
		/// Reachs the barrier target.
		/// </summary>
		/// <value><c>true</c> if reach barrier target; otherwise, <c>false</c>.</value>
		public bool ReachBarrierTarget {
			get { return reachBarrierTarget;}
			set { reachBarrierTarget = value;}
		}
		private bool reachBarrierTarget 			= false;

		public Vector3 BarrierTarget {
			get { return barrierTarget;}
			set { barrierTarget = value;}
		}
	};
	/// <summary>
	/// Date first setup of barriers.
	/// </summary>
	public SettingBarrierSim SetupBarrierSim;

	/// <summary>
	/// Wall position and a flag for whether it has been set, left for the state objects to fill.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Data setup of the wall.
	/// </summary>
	public class SettingWallSim{
		public bool IsSetupWall {
			get { return isSetupWall;}
			set { isSetupWall = value;}
		}
		private bool isSetupWall				= false;

		public Vector3 PosWall {
			get { return posWall;}
			set { posWall = value;}
		}
		private Vector3 posWall					= Vector3.zero;
	};
	/// <summary>
	/// Data setup of wall.
	/// </summary>
	public SettingWallSim SetupWallSim;

	/// <summary>
	/// Number of coins endIsInfected spawns when this sim turns into a zombie.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting coins sim.
	/// </summary>
	public class SettingCoinsSim{
		public GameObject PrefabCoin;

		public int NumInstanceCoins {
			get { return numInstanceCoins;}
			set { numInstanceCoins = value;}
		}
		private int numInstanceCoins = 3;
	};
	public SettingCoinsSim SetupCoinsSim;

	/// <summary>
	/// ListSpecialIconSim is an auto-property, which Unity does not serialize; Start fills it only
	/// for MOBILE and MUSIC skins, so it stays null for every other skin, and activeSpecialIcon
	/// checks for that.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting icon sim.
	/// </summary>
	public class SettingIconSim{
		public GameObject PrefabIconSim;

		public List<GameObject> ListSpecialIconSim {
			get;
			set;
		}
		public GameObject InstIconSim {
			get { return instIconSim;}
			set { instIconSim = value;}
		}
		private GameObject instIconSim;
	};
	public SettingIconSim SetupIconSim;

	/// <summary>
	/// One star effect instance at a time is kept in InstStarParticle while the sim is stunned.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting stunned sim.
	/// </summary>
	public class SettingStunnedSim{
		public GameObject GameObjectStarParticle;

		public GameObject InstStarParticle {
			get { return instStarParticle;}
			set { instStarParticle = value;}
		}
		private GameObject instStarParticle; 
	};
	public SettingStunnedSim SetupStunnedSim;

	/// <summary>
	/// Love-cat effect: SetLoveCat stores the cat's position and radius and shows an arrow that
	/// updateArrowLoveCat turns toward the cat until the sim leaves the radius or is infected.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting sim love cat related.
	/// </summary>
	public class SettingLoveCatSim{
		public GameObject PrefabArrowLoveCat;

		public GameObject InstArrowLoveCat {
			get { return instArrowLoveCat;}
			set { instArrowLoveCat = value;}
		}
		private GameObject instArrowLoveCat;

		/// <summary>
		/// Determines if is love cat.
		/// </summary>
		/// <value><c>true</c> if is love cat; otherwise, <c>false</c>.</value>
		public bool IsLoveCat {
			get {return isLoveCat;}
			set {isLoveCat = value;}
		}
		private bool isLoveCat 						= false;

		public bool IsAffectAllZombies {
			get { return isAffectAllZombies;}
		}
		/// <summary>
		/// Has no setter, so it stays true and endIsInfected always marks an infected love-cat sim
		/// as affected.
		/// </summary>
		private bool isAffectAllZombies = true;

		/// <summary>
		/// Determines if is affected love cat.
		/// </summary>
		/// <value><c>true</c> if is affected love cat; otherwise, <c>false</c>.</value>
		public bool IsAffectedLoveCat {
			get {return isAffectedLoveCat;}
			set {isAffectedLoveCat = value;}
		}
		private bool isAffectedLoveCat 				= false;

		public Vector2 PositionLoveCat {
			get { return positionLoveCat;}
			set { positionLoveCat = value;}
		}
		private Vector2 positionLoveCat				= new Vector2(0.0f, 0.0f);
		public float RadiusLoveCat {
			get { return radiusLoveCat;}
			set { radiusLoveCat = value;}
		}
		private float radiusLoveCat					= 0.0f;

		public bool SetupLoveCat {
			get { return setupLoveCat;}
			set { setupLoveCat = value;}
		}
		private bool setupLoveCat					= false;
	};
	public SettingLoveCatSim SetupLoveCatSim;

	/// <summary>
	/// Timers and values for the infection progress bar, driven by updateInfectedBar.
	/// PercentInfected climbs by AmountInfected every DeltaTimePInfected seconds, while the bar's
	/// clip rectangle moves in smaller sub-steps in between.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// Setting of the bar infected.
	/// </summary>
	public class SettingsBarInfectedSim{
		public GameObject InfectedBar;

		public GameObject InstanceIB {
			get { return instanceIB;}
			set { instanceIB = value;}
		}
		private GameObject instanceIB;
		
		/// <summary>
		/// Gets or sets the percent infected.
		/// </summary>
		/// <value>The percent infected.</value>
		public float PercentInfected {
			get {return percentInfected;}
			set {percentInfected = value;}
		}
		private float percentInfected;
		
		/// <summary>
		/// Gets or sets the amount infected.
		/// </summary>
		/// <value>The amount infected.</value>
		public float AmountInfected {
			get {return amountInfected;}
			set {amountInfected = value;}
		}
		private float amountInfected				= 10.0f;

		/// <summary>
		/// Clip-rectangle x distance per full tick; it is split into seven sub-steps in
		/// AmountInfectedClippedTime.
		/// </summary>
		public float AmountInfectedClipped {
			get { return amountInfectedClipped;}
			set { amountInfectedClipped = value;}
		}
		private float amountInfectedClipped			= 0.1f;

		public float DeltaTimePInfected {
			get { return deltaTimePInfected;}
			set { deltaTimePInfected = value;}
		}
		private float deltaTimePInfected			= 0.25f;

		public float UpdateTimePInfected {
			get { return updateTimePInfected;}
			set { updateTimePInfected = value;}
		}
		private float updateTimePInfected 			= 0.0f;
		
		/// <summary>
		/// Gets or sets a value indicating whether the instance infected bar exists.
		/// </summary>
		/// <value><c>true</c> if it's the instance infected bar exists; otherwise, <c>false</c>.</value>
		public bool IsInstanceInfectedBar {
			get {return isInstanceInfectedBar;}
			set {isInstanceInfectedBar = value;}
		}
		private bool isInstanceInfectedBar;

		public tk2dClippedSprite InstaceClippedIB {
			get { return instaceClippedIB;}
			set { instaceClippedIB = value;}
		}
		private tk2dClippedSprite instaceClippedIB;

		public float AmountInfectedClippedTime {
			get { return amountInfectedClippedTime;}
			set { amountInfectedClippedTime = value;}
		}
		private float amountInfectedClippedTime;


		public float DeltaTimeUpdateClippedX {
			get { return deltaTimeUpdateClippedX;}
			set { deltaTimeUpdateClippedX = value;}
		}
		private float deltaTimeUpdateClippedX		= 0.0f;

		public float UpdateTimeClippedX {
			get { return updateTimeClippedX;}
			set { updateTimeClippedX = value;}
		}
		private float updateTimeClippedX			= 0.0f;

		/// <summary>
		/// Set by InfectedSimByCat; true means infection happened at once without the bar.
		/// </summary>
		public bool InfectedIStrightwawy {
			get { return infectedIStrightwawy;}
			set { infectedIStrightwawy = value;}
		}
		private bool  infectedIStrightwawy			= false;
	};
	/// <summary>
	/// Configuration of the bar infected.
	/// </summary>
	public SettingsBarInfectedSim SetupBarInfectedSim;

	/// <summary>
	/// Debug label prefab; an instance is created and moved along only while
	/// GameSettings.DEBUG_MODE is on.
	/// </summary>
	public GameObject prefabTxtStateDebug;
	private GameObject instanceStateDebug;
	private tk2dTextMesh txtStateDebug;

	/// <summary>
	/// Police settings: search radius, bullet prefab and fire interval, and the rope animation used
	/// once by the OFFICER_FALL type.
	/// </summary>
	[System.Serializable]
	public class SettingPolyEnforce{
		public float DistanceSearch;
		public float TimeToWaitShoot;
		public float TimeInAlertState;
		public float TimeSpawnBullet	= 0.7f;

		public GameObject PrefabBullet;

		public bool InstBullet {
			get { return instBullet;}
			set { instBullet = value;}
		}
		private bool instBullet			= false;

		public float UpdateTimeSpawnBullet {
			get { return updateTimeSpawnBullet;}
			set { updateTimeSpawnBullet = value;}
		}
		/// <summary>
		/// Starts above TimeSpawnBullet (0.7), so the first frame in C_SHOOT fires at once rather
		/// than after a wait.
		/// </summary>
		private float updateTimeSpawnBullet	= 10.0f;

		public bool ActiveOfficer {
			get { return activeOfficer;}
			set { activeOfficer = value;}
		}
		/// <summary>
		/// initOfficer overwrites this for the NONE, COMMON and FALL types; SPECIAL_ENFORCEMENT
		/// keeps this value.
		/// </summary>
		private bool activeOfficer				= true;

		public GameObject PrefabSpecialAnimationOfficer;

		public GameObject InstAnimOfficer {
			get { return instAnimOfficer;}
			set { instAnimOfficer = value;}
		}
		private GameObject instAnimOfficer;

		public bool InitAnimRope {
			get { return initAnimRope;}
			set { initAnimRope = value;}
		}
		private bool initAnimRope				= false;

		public float TimeUpdateAnimRope {
			get { return timeUpdateAnimRope;}
			set { timeUpdateAnimRope = value;}
		}
		private float timeUpdateAnimRope		= 0.0f;

		/// <summary>
		/// Seconds the fall animation stays before the officer turns common; at the default 0 that
		/// happens on the frame after the animation is spawned.
		/// </summary>
		public float DelayAnimRope {
			get { return delayAnimRope;}
			set { delayAnimRope = value;}
		}
		private float delayAnimRope				= 0.0f;
	}
	public SettingPolyEnforce SetupPolyEnforce;

	#endregion

	public AudioClip Stunned_Sound;
	public AudioClip Infected_Sound;
	public AudioClip Infected_ByCat_Sound;

	#region non-inspector variables

	/// <summary>
	/// The simulator controller FSM.
	/// </summary>
	[System.NonSerialized]
	public FSMSystem FSMSim;


	#endregion

	/// <summary>
	/// Empty: all setup is in Start so that other components' Awake has run first.
	/// </summary>
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	
		// The floor band must be known before anything reads Number_Floor, and the FSM must exist
		// before ChangeState at the end of Start.
		checkFloor();
		InitializeFSM();

		// Sims placed as zombies count toward both infection counters from the start, the same way
		// endIsInfected counts civilians that turn.
		if(SetupInitSim.IntialState == State.Z_IDLE || SetupInitSim.IntialState == State.Z_HUNT)
		{
			Stats.Infected 								= true;
			GameManager.Instance.NumberInfected 		= GameManager.Instance.NumberInfected + 1;
			GameManager.Instance.TotalNumberInfected 	= GameManager.Instance.TotalNumberInfected + 1;
		}

		Stats.CurrentState					= SetupInitSim.IntialState;
		SetupInitSim.InitState				= Stats.CurrentState;

		Stats.CurrentDirection 				= SetupInitSim.InitialDirection;
		Stats.Direction						= SetupInitSim.InitialDirection;

		if(SetupInitSim.IntialState == State.C_WARN)
		{
			SetupAlertSim.DirectionWarn		= SetupInitSim.InitialDirection;
		}

		// Only these two skins have the child icon sprites looked up here; a missing child under
		// "icons" would make FindChild return null and throw.
		if(Stats.TSkin == Skin.MOBILE_SKIN || Stats.TSkin == Skin.MUSIC_SKIN)
		{
			SetupIconSim.ListSpecialIconSim			= new List<GameObject>();
			SetupIconSim.ListSpecialIconSim.Add (transform.FindChild ("icons").FindChild ("noListenIconSprite").gameObject);

			SetupIconSim.ListSpecialIconSim.Add (transform.FindChild ("icons").FindChild ("noSeeIconSprite").gameObject);
		}

		if(GameSettings.DEBUG_MODE)
		{
			initStateDebug();
		}

		initOfficer();
		initIconShield();

		Settings.ShadowSim							= transform.FindChild ("bodyColliderShadow");
		// Called without a null check, so every sim needs HelperCircleWarn assigned in the
		// inspector.
		Settings.HelperCircleWarn.DisableCircle();

		// Enters the initial state through the FSM so its entry logic runs, after all setup fields
		// it may read are filled in.
		ChangeState(SetupInitSim.IntialState);
	}

	/// <summary>
	/// Label is placed 5 units nearer the camera on z so it draws in front of the sim.
	/// </summary>
	private void initStateDebug()
	{
		Vector3 pos										= new Vector3(transform.position.x, transform.position.y, transform.position.z - 5.0f);
		instanceStateDebug								= Instantiate (prefabTxtStateDebug, pos, Quaternion.identity) as GameObject;
		txtStateDebug									= instanceStateDebug.transform.GetComponent<tk2dTextMesh>();
	}

	/// <summary>
	/// Creates the floating icon only for shielded sims, 135 units above and 5 units in front on z,
	/// and shows the shield sprite.
	/// </summary>
	private void initIconShield()
	{
		if(SetupIconSim.InstIconSim == null)
		{
			if(Stats.HasShield)
			{
				Vector3 pos										= new Vector3(transform.position.x, transform.position.y+135.0f, transform.position.z - 5.0f);
				SetupIconSim.InstIconSim						= Instantiate (SetupIconSim.PrefabIconSim, pos, Quaternion.identity) as GameObject;
				tk2dSprite tk2dSpriteIcon						= SetupIconSim.InstIconSim.transform.GetComponent<tk2dSprite>();
				if(tk2dSpriteIcon != null)
				{
					tk2dSpriteIcon.SetSprite(tk2dSpriteIcon.GetSpriteIdByName("icon_inmune"));
				}
			}
		}
	}

	/// <summary>
	/// Swaps the existing icon to the no-shield sprite; nothing happens if no icon was made.
	/// </summary>
	private void changeIconShield()
	{
		if(SetupIconSim.InstIconSim != null)
		{
			tk2dSprite tk2dSpriteIcon						= SetupIconSim.InstIconSim.transform.GetComponent<tk2dSprite>();
			if(tk2dSpriteIcon != null)
			{
				tk2dSpriteIcon.SetSprite(tk2dSpriteIcon.GetSpriteIdByName("icon_noInmune"));
			}
		}
	}

	/// <summary>
	/// Spawns the skin's icon when none exists, skipping NONE and POLY skins; only BUSINESS, GEEK
	/// and LEADER get the alert sprite here, other skins keep the prefab's sprite. If an icon
	/// already exists, it becomes the alert sprite only when the sim is still shielded.
	/// </summary>
	public void InitIconSim()
	{
		if(SetupIconSim.InstIconSim == null && Stats.TSkin != Skin.NONE_SKIN && Stats.TSkin != Skin.POLY_SKIN)
		{
			Vector3 pos										= new Vector3(transform.position.x, transform.position.y+135.0f, transform.position.z - 5.0f);
			SetupIconSim.InstIconSim						= Instantiate (SetupIconSim.PrefabIconSim, pos, Quaternion.identity) as GameObject;
			tk2dSprite tk2dSpriteIcon						= SetupIconSim.InstIconSim.transform.GetComponent<tk2dSprite>();
			if(tk2dSpriteIcon != null)
			{
				switch (Stats.TSkin) {

				case Skin.BUSINESS_SKIN:
				case Skin.GEEK_SKIN:
				case Skin.LEADER_SKIN:
					tk2dSpriteIcon.SetSprite(tk2dSpriteIcon.GetSpriteIdByName("icon_alert"));
					break;
					
					
				}

				activeSpecialIcon(false);
			}
		}
		else
		{
			if(SetupIconSim.InstIconSim != null)
			{
				if(Stats.HasShield)
				{
					tk2dSprite tk2dSpriteIcon			= SetupIconSim.InstIconSim.transform.GetComponent<tk2dSprite>();
					tk2dSpriteIcon.SetSprite(tk2dSpriteIcon.GetSpriteIdByName("icon_alert"));
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides the extra icons of MUSIC and MOBILE skins. Every caller in this class passes
	/// false, so they stay hidden.
	/// </summary>
	private void activeSpecialIcon(bool active)
	{
		if(Stats.TSkin == Skin.MUSIC_SKIN || Stats.TSkin == Skin.MOBILE_SKIN)
		{
			if(SetupIconSim.ListSpecialIconSim != null)
			{
				foreach (GameObject go in SetupIconSim.ListSpecialIconSim)
				{
					go.SetActive(active);
				}
			}
		}
	}

	/// <summary>
	/// Maps the officer type to ActiveOfficer; OFFICER_SPECIAL_ENFORCEMENT has no case, so it keeps
	/// the serialized value.
	/// </summary>
	private void initOfficer()
	{
		switch (Stats.TypeOfficer) {
		case TOfficer.OFFICER_NONE:
			SetupPolyEnforce.ActiveOfficer = false;
			break;
			
		case TOfficer.OFFICER_COMMON:
			SetupPolyEnforce.ActiveOfficer = true;
			break;

		case TOfficer.OFFICER_FALL:
			SetupPolyEnforce.ActiveOfficer = true;
			break;
		}
	}

	/// <summary>
	/// For OFFICER_FALL only: spawns the animation once at the prefab's own position, then after
	/// DelayAnimRope seconds destroys it, turns the officer into OFFICER_COMMON and enters C_IDLE.
	/// Because the type changes, this runs one time per sim.
	/// </summary>
	private void updateOfficer()
	{
		if(Stats.TypeOfficer == TOfficer.OFFICER_FALL)
		{
			if(!SetupPolyEnforce.InitAnimRope)
			{
				if(SetupPolyEnforce.ActiveOfficer	&& SetupPolyEnforce.InstAnimOfficer == null)
				{
					SetupPolyEnforce.InstAnimOfficer							= Instantiate(SetupPolyEnforce.PrefabSpecialAnimationOfficer, SetupPolyEnforce.PrefabSpecialAnimationOfficer.transform.position, Quaternion.identity) as GameObject;
					SetupPolyEnforce.InitAnimRope								= true;
				}	
			}
			else
			{
				SetupPolyEnforce.TimeUpdateAnimRope								= SetupPolyEnforce.TimeUpdateAnimRope + Time.deltaTime;
				if(SetupPolyEnforce.TimeUpdateAnimRope >= SetupPolyEnforce.DelayAnimRope)
				{
					Destroy(SetupPolyEnforce.InstAnimOfficer);
					Stats.TypeOfficer											= TOfficer.OFFICER_COMMON;
					ChangeState(State.C_IDLE);
				}
			}
		}
	}

	/// <summary>
	/// The shield absorbs one stun. When the sim is already in C_IDLE, ForceChangeState is used
	/// instead of ChangeState, and Stats.CurrentState already holds C_IDLE so it is not written
	/// again.
	/// </summary>
	public void RemoveShield()
	{
		Stats.HasShield									= false;

		if(Stats.CurrentState == State.C_IDLE)
		{
			FSMSim.ForceChangeState((int)State.C_IDLE);
		}
		else
		{
			ChangeState(State.C_IDLE);
		}

		changeIconShield();
	}

	/// <summary>
	/// Infecteds the cat.
	/// </summary>
	/// <returns><c>true</c>.</returns>
	/// <param name='infectStraightaway'>Is <c>true</c> if infect straightaway.</param>
	public bool InfectedSimByCat(bool infectStraightaway)
	{
		// Returns false and does nothing when the sim is already being infected by a cat or is
		// infected already. Otherwise the sim either starts the timed bar through INFECT_CAT or
		// turns straight away through endIsInfected.
		if(Stats.CurrentState != State.INFECT_CAT && !Stats.Infected)
		{
			SetupBarInfectedSim.InfectedIStrightwawy	= infectStraightaway;
			
			if(!infectStraightaway)
			{
				ChangeState(State.INFECT_CAT);

				if(SetupLoveCatSim.IsLoveCat)
				{
					SetupLoveCatSim.IsAffectedLoveCat	= true;
				}
			}
			else
			{
				endIsInfected();
			}
			
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Sim stunned.
	/// </summary>
	/// <returns>is stunned</returns>
	public bool Stunned()
	{	   
		// && binds tighter than ||, so the infection checks only guard C_ALERT: C_IDLE,
		// C_PATROL_DISTANCE, C_SHOOT and C_WARN are stunnable whatever IsInfecting and Infected
		// hold.
		if(!Stats.IsInfecting && !Stats.Infected && Stats.CurrentState == State.C_ALERT
		   || (Stats.CurrentState == State.C_IDLE
				|| Stats.CurrentState == State.C_PATROL_DISTANCE
				|| Stats.CurrentState == State.C_SHOOT)
		   || Stats.CurrentState == State.C_WARN)
		{
			if(Stats.HasShield)
			{
				RemoveShield();
			}
			else
			{
				ChangeState(State.STUNNED);

				// Stars go 5 units behind the facing direction (right of a left-facing sim, left
				// of a right-facing one) and 0.2 units nearer the camera, with only one instance
				// at a time.
				if(SetupStunnedSim.InstStarParticle == null)
				{
					Vector3 starsPosition						= transform.position;
					if(Stats.CurrentDirection == DirectionType.LEFT)
					{
						starsPosition.x							= starsPosition.x + 5.0f;
					}
					else if(Stats.CurrentDirection == DirectionType.RIGHT)
					{
						starsPosition.x							= starsPosition.x - 5.0f;
					}
					starsPosition.z								= starsPosition.z - 0.2f;
					SetupStunnedSim.InstStarParticle			= Instantiate (SetupStunnedSim.GameObjectStarParticle, starsPosition, Quaternion.identity) as GameObject;
				}	
			}

			return true;
		}
		else
		{
			return false;
		}
		
	}
	/// <summary>
	/// Initializes the FS.
	/// </summary>
	private void InitializeFSM()
	{
		// One state object per State value, each given this GameObject and its enum value as ID;
		// ChangeState and the cast in Update rely on these IDs matching the enum.
		FSMSim					= new FSMSystem();
		
		CatInfectState 				infect_cat_state				= new CatInfectState(gameObject, (int)State.INFECT_CAT);
		ZombieInfectState 			infect_zombie_state				= new ZombieInfectState(gameObject, (int)State.INFECT_ZOMBIE);
		FallState 					sim_fall_state					= new FallState(gameObject, (int)State.SIM_FALL);
		
		C_IdleState 				c_idle_state 					= new C_IdleState(gameObject, (int)State.C_IDLE);
		C_PatrollDistanceState 		c_patrol_distance_state 		= new C_PatrollDistanceState(gameObject, (int)State.C_PATROL_DISTANCE);
		C_WarnState					c_warn_state					= new C_WarnState(gameObject, (int) State.C_WARN);
		C_AlertState 				c_alert_state 					= new C_AlertState(gameObject, (int)State.C_ALERT);
		C_ShootState 				c_shoot_state 					= new C_ShootState(gameObject, (int)State.C_SHOOT);
		
		Z_IdleState					z_idle_state					= new Z_IdleState(gameObject, (int)State.Z_IDLE); 
		Z_HuntState					z_hunt_state					= new Z_HuntState(gameObject, (int)State.Z_HUNT);
		Z_ChaseState				z_chase_state					= new Z_ChaseState(gameObject, (int)State.Z_CHASE);
		Z_AttackState 				z_attack_state					= new Z_AttackState(gameObject, (int)State.Z_ATTACK);
		Z_HurtState					z_hurt_state					= new Z_HurtState(gameObject, (int)State.Z_HURT);
		Z_DeathState				z_death_state					= new Z_DeathState(gameObject, (int)State.Z_DEATH);
		
		StunnedState 				stunned_state 					= new StunnedState(gameObject, (int)State.STUNNED);
		
		InactiveState 				inactive_state					= new InactiveState(gameObject, (int)State.INACTIVE);
		
		
		FSMSim.AddState(infect_cat_state);
		FSMSim.AddState(infect_zombie_state);
		FSMSim.AddState(sim_fall_state);
		
		FSMSim.AddState(c_idle_state);
		FSMSim.AddState(c_patrol_distance_state);
		FSMSim.AddState(c_warn_state);
		FSMSim.AddState(c_alert_state);
		FSMSim.AddState(c_shoot_state);
		
		FSMSim.AddState(z_idle_state);
		FSMSim.AddState(z_hunt_state);
		FSMSim.AddState(z_chase_state);
		FSMSim.AddState(z_attack_state);
		FSMSim.AddState(z_hurt_state);
		FSMSim.AddState(z_death_state);
		
		FSMSim.AddState(stunned_state);
		FSMSim.AddState(inactive_state);
		
		
	}

	
	/// <summary>
	/// Changes the state.
	/// </summary>
	/// <param name="newState">New state.</param>
	public void ChangeState(State newState)
	{	
		// The FSM switches first, then the mirror in Stats is written so code later in the same
		// frame sees the new state.
		FSMSim.ChangeState((int)newState);
		Stats.CurrentState										= newState;
	}

	#region update

	/// <summary>
	/// Nothing runs once the level has ended, which freezes every sim in place.
	/// </summary>
	void Update () 
	{
		if(!GameManager.Instance.GameStats.EndLevel)
		{
			// States may switch themselves during UpdateState, so CurrentState is read back from
			// the FSM right after.
			FSMSim.UpdateState();
			Stats.CurrentState										= (State) FSMSim.CurrentStateID;
			
			
			if(GameSettings.DEBUG_MODE)
			{
				updateStateDebug();
			}

			// CurrentDirection mirrors Direction once per frame, so code that reads it sees the
			// value from this frame's update.
			Stats.CurrentDirection									= Stats.Direction;
			
			updateIconSim();
			
			updateArrowLoveCat();
			
			manageStates();
			
			updateOfficer();

			checkSimHunted();
		}
	}

	/// <summary>
	/// On a civilian, SimHunted is the zombie chasing it. The link is dropped when their x distance
	/// reaches 300 or when the zombie faces away. Example: civilian at x 100, zombie at x 250
	/// facing right gives distance 150 but isBack true, so the link clears; zombie at x 450 gives
	/// 350 and clears by distance.
	/// </summary>
	private void checkSimHunted()
	{
		if(!Stats.Infected)
		{
			if(Stats.SimHunted != null)
			{
				Vector2 posSimA												= new Vector2(transform.position.x, 0.0f);
				Vector2 posSimB												= new Vector2(Stats.SimHunted.transform.position.x, 0.0f);	
				float distance												= Vector2.Distance (posSimA, posSimB);
				bool isBack													= false;
				if(transform.position.x < Stats.SimHunted.transform.position.x)
				{
					if(Stats.SimHunted.Stats.Direction == DirectionType.RIGHT)
					{
						isBack												= true;
					}
				}
				else if(transform.position.x > Stats.SimHunted.transform.position.x)
				{
					if(Stats.SimHunted.Stats.Direction == DirectionType.LEFT)
					{
						isBack												= true;
					}

				}

				if(distance >= 300 || isBack)
				{
					Stats.SimHunted											= null;
				}

			}
		}
	}


	/// <summary>
	/// Updates the state debug.
	/// </summary>
	private void updateStateDebug()
	{
		// Keeps the debug label on the sim and shows the current state's enum name; Commit is
		// needed for the text mesh to rebuild.
		if(txtStateDebug != null)
		{
			Vector3 pos										= new Vector3(transform.position.x, transform.position.y, transform.position.z - 5.0f);
			instanceStateDebug.transform.position 			= pos;
			txtStateDebug.text 								= Stats.CurrentState.ToString();
			txtStateDebug.Commit();
		}
	}
	
	
	/// <summary>
	/// Updates the icon sim.
	/// </summary>
	private void updateIconSim()
	{
		// Keeps the icon 135 units above the sim each frame and keeps the special icons hidden.
		if(SetupIconSim.InstIconSim != null)
		{
			Vector3 pos										= new Vector3(transform.position.x, transform.position.y+135.0f, transform.position.z - 5.0f);
			SetupIconSim.InstIconSim.transform.position		= pos;
			
			activeSpecialIcon(false);
		}
		
	}
	
	/// <summary>
	/// Removes the icon sim.
	/// </summary>
	public void RemoveIconSim()
	{
		// Destroys the floating icon and, in the same step, clears SimZombie; the special icons
		// are hidden either way.
		if(SetupIconSim.InstIconSim != null)
		{
			Destroy (SetupIconSim.InstIconSim);
			Stats.SimZombie									= null;
		}
		
		activeSpecialIcon(false);
	}
	
	/// <summary>
	/// Removes the stars stunned.
	/// </summary>
	public void RemoveStarsStunned()
	{
		if(SetupStunnedSim.InstStarParticle != null)
		{
			Destroy (SetupStunnedSim.InstStarParticle);
		}
	}
	
	/// <summary>
	/// Checks the floor.
	/// </summary>
	public void checkFloor()
	{
		// Only levels with VariousHeights use two floor bands: y above 220 is floor 1, so y 221
		// gives 1 and y 220 gives 0. Other levels are always floor 0.
		if(GameManager.Instance.SetupInitLevel.VariousHeights)
		{
			float posy							= transform.position.y;
			if(posy > 220.0f)
			{
				Stats.Number_Floor				= 1;
			}
			else
			{
				Stats.Number_Floor				= 0;
			}
		}
		else
		{
			Stats.Number_Floor					= 0;
		}
	}
	
	/// <summary>
	/// Raises the late update event. <see cref="http://docs.unity3d.com/ScriptReference/MonoBehaviour.LateUpdate.html"/>.
	/// </summary>
	void LateUpdate()
	{
		// Runs after all Updates, so positions set by this frame's movement are clamped before
		// rendering.
		if(!GameManager.Instance.GameStats.EndLevel)
		{
			// Falling, inactive and dying sims are left unclamped so they can leave the floor
			// band; Z_DEATH depends on this to keep its z of 500.
			if(Stats.CurrentState != State.SIM_FALL && Stats.CurrentState != State.INACTIVE && Stats.CurrentState != State.Z_DEATH)
			{
				relocatePositionSim();
			}
			
			checkLinkSims();
			checkBoundaries();
			controlZPosShadow();
		}
	}
	
	/// <summary>
	/// Clamps y to the floor band, then derives z from the clamped y through ConfigZ, which gives
	/// depth ordering from height. Sims flagged OutsideScenery are left alone.
	/// </summary>
	private void relocatePositionSim()
	{
		if(!Stats.OutsideScenery)
		{
			float posy									= ConfigZ.clamp_y(Stats.Number_Floor, transform.position.y);
			float posz									= ConfigZ.clamp_z(Stats.Number_Floor, posy);
			transform.position							= new Vector3(transform.position.x, posy, posz);
		}
	}
	
	/// <summary>
	/// Moves the shadow to local z 0.1 when facing left and -0.1 when facing right, flipping
	/// whether it draws behind or in front.
	/// </summary>
	private void controlZPosShadow()
	{
		if(Settings.ShadowSim != null)
		{
			if(Stats.Direction == DirectionType.LEFT)
			{
				Settings.ShadowSim.localPosition 	= new Vector3(Settings.ShadowSim.localPosition.x, Settings.ShadowSim.localPosition.y, 0.1f);
			}
			else
			{
				Settings.ShadowSim.localPosition 	= new Vector3(Settings.ShadowSim.localPosition.x, Settings.ShadowSim.localPosition.y, -0.1f);
			}
		}
	}
	/// <summary>
	/// Checks the boundaries.
	/// </summary>
	private void checkBoundaries()
	{
		// A sim more than 60 units past either level boundary ends the level: the camera zooms on
		// it and the end panel shows after the boundary delay. Example: with the left boundary at
		// x 0, x -61 triggers and x -60 does not.
		float limiteExtraBoundariesSizeInPixels			= 60.0f;
		if(transform.position.x < GameManager.Instance.SetupPrefabs.LeftBoundary.transform.position.x - limiteExtraBoundariesSizeInPixels
		   || transform.position.x > GameManager.Instance.SetupPrefabs.RightBoundary.transform.position.x + limiteExtraBoundariesSizeInPixels)
		{
			GameManager.Instance.SetupInitLevel.TimeShowPanel 	= GameManager.Instance.SetupInitLevel.DelayShowPanelSimBoundaries;

			CameraController.Instance.ZoomEndLevel(transform);
			GameManager.Instance.ShowEndPanel(GameManager.TypePanel.NONE_PANEL, true);
		}
	}
	
	/// <summary>
	/// Alert the sim by distance.
	/// </summary>
	private void alertSimByDistance()
	{
		// Called each frame while this sim turns into a zombie. Civilians nearby in idle, patrol
		// or shoot states are set to C_WARN, and police to C_ALERT, with DirectionWarn pointing
		// away from this sim; police also take over this sim's attacker through SimHunted as their
		// target.
		List<State> listStates					= new List<State>();
		listStates.Add(State.C_IDLE);
		listStates.Add(State.C_PATROL_DISTANCE);
		listStates.Add(State.C_SHOOT);
		
		
		List<SimController> listSim			= GameManager.Instance.GetSimsInDistance(this, SetupAlertSim.DistanceSearchWarn, false, listStates);
		if(listSim != null)
		{								
			foreach (SimController sim in listSim) 
			{
				switch (sim.Stats.TSkin) {
					
				case Skin.BUSINESS_SKIN:
				case Skin.GEEK_SKIN:
				case Skin.LEADER_SKIN:
					if(transform.position.x <= sim.transform.position.x)
					{
						sim.SetupAlertSim.DirectionWarn		= DirectionType.RIGHT;
					}
					else
					{
						sim.SetupAlertSim.DirectionWarn		= DirectionType.LEFT;
					}
					
					sim.ChangeState(State.C_WARN);
					break;

				case Skin.POLY_SKIN:
					if(transform.position.x <= sim.transform.position.x)
					{
						sim.SetupAlertSim.DirectionWarn		= DirectionType.RIGHT;
					}
					else
					{
						sim.SetupAlertSim.DirectionWarn		= DirectionType.LEFT;
					}

					sim.Stats.SimZombie						= Stats.SimHunted;

					sim.ChangeState(State.C_ALERT);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Manages the states.
	/// </summary>
	private void manageStates()
	{
		
		// The checks below run in sequence against the current value, so a state set by an earlier
		// block in this call is seen by the later ones.
		if(Stats.CurrentState == State.STUNNED)
		{
			RemoveIconSim();
		}
		
		if(Stats.CurrentState == State.INFECT_ZOMBIE)
		{
			RemoveIconSim();
			RemoveStarsStunned();
			
			updateInfectedBar();
			
			// Once the bar reaches 10, which is after its first tick, neighbours are warned every
			// frame until the bar finishes.
			if(SetupBarInfectedSim.PercentInfected >= 10)
			{
				alertSimByDistance();
			}
		}
		
		if(Stats.CurrentState == State.SIM_FALL)
		{
			RemoveIconSim();
			
			// A falling zombie releases the civilian it chases, but clears that civilian's
			// SimHunted only if it still points back here, matched by IDSim.
			if(Stats.Infected)
			{
				if(Stats.SimChase != null)
				{
					if(Stats.SimChase.Stats.SimHunted != null)
					{
						if(Stats.SimChase.Stats.SimHunted.Stats.IDSim == Stats.IDSim)
						{
							Stats.SimChase.Stats.SimHunted	= null;
						}
					}
					Stats.SimChase							= null;
				}
			}
		}
		
		
		if(Stats.CurrentState == State.INFECT_CAT)
		{
			RemoveStarsStunned();
			RemoveIconSim();
			updateInfectedBar();
		}
		
		// A zombie rests in Z_IDLE for deltaTimeResetHunt (0.7 s) before hunting again.
		if(Stats.CurrentState == State.Z_IDLE)
		{
			updateTimeResetHunt											= updateTimeResetHunt + Time.deltaTime;
			if(updateTimeResetHunt >= deltaTimeResetHunt)
			{
				updateTimeResetHunt										= 0.0f;
				ChangeState(State.Z_HUNT);
			}
		}
		
		if(Stats.CurrentState == State.Z_ATTACK)
		{
			// If a cat has taken over the attacked civilian, its bar is reset and this zombie goes
			// back to hunting at once. If the civilian is already infected, the zombie drops it
			// and rests in Z_IDLE first.
			if(Stats.SimChase != null)
			{
				if(Stats.SimChase.Stats.CurrentState == State.INFECT_CAT)
				{
					updateTimeResetHunt									= 0.0f;
					Stats.SimChase.ResetBar();
					Stats.SimChase.Stats.SimHunted						= null;
					Stats.SimChase										= null;
					ChangeState(State.Z_HUNT);
				}
				else if(Stats.SimChase.Stats.Infected)
				{
					Stats.SimChase.Stats.SimHunted						= null;
					Stats.SimChase										= null;
					ChangeState(State.Z_IDLE);
				}
			}
		}
		
		if(Stats.CurrentState == State.Z_CHASE)
		{
			if(Stats.SimChase != null)
			{
				// Any of these states means the chased civilian can no longer be caught by this
				// zombie, so both ends of the link are cleared.
				if(Stats.SimChase.Stats.CurrentState == State.Z_ATTACK || Stats.SimChase.Stats.CurrentState == State.INFECT_CAT || Stats.SimChase.Stats.CurrentState == State.SIM_FALL || Stats.SimChase.Stats.CurrentState == State.INACTIVE)
				{
					Stats.SimChase.Stats.SimHunted						= null;
					Stats.SimChase										= null;
					ChangeState(State.Z_HUNT);
				}
			}
		}

		if(Stats.CurrentState == State.C_SHOOT)
		{
			// Firing is enabled on every frame spent in C_SHOOT; updateBullet paces the actual
			// shots.
			SetupPolyEnforce.InstBullet									= true;

			updateBullet();

			if(Stats.SimZombie != null)
			{
				// When the target zombie falls, the officer drops it and returns to the state it
				// started in.
				if(Stats.SimZombie.Stats.CurrentState == State.SIM_FALL)
				{
					Stats.SimZombie				= null;
					ChangeState(SetupInitSim.InitState);
				}
			}
		}
		if(Stats.CurrentState == State.Z_DEATH)
		{
			if(!SetupZombieSim.IsEndCloud)
			{
				if(SetupZombieSim.InstZCloudPrefab == null)
				{
					// The cloud is spawned 0.1 units in front on z and the sim is pushed to z 500;
					// LateUpdate skips clamping in Z_DEATH, so the sim stays there. After
					// DeltaTimeShowCloud seconds, 1 by default, the cloud and the sim's extras are
					// removed and the death counter goes up.
					Vector3 newCloudPos											= new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
					SetupZombieSim.InstZCloudPrefab 							= Instantiate(SetupZombieSim.ZombieCloudPrefab, newCloudPos, Quaternion.identity) as GameObject;
					SetupZombieSim.IsEndCloud									= false;
					SetupZombieSim.UpdateTimeShowCloud 							= 0.0f;
					transform.position											= new Vector3(transform.position.x, transform.position.y, 500.0f);
				}
				else
				{
					SetupZombieSim.UpdateTimeShowCloud							= SetupZombieSim.UpdateTimeShowCloud + Time.deltaTime;
					if(SetupZombieSim.UpdateTimeShowCloud >= SetupZombieSim.DeltaTimeShowCloud)
					{
						SetupZombieSim.IsEndCloud								= true;
						Destroy (SetupZombieSim.InstZCloudPrefab);
						DestroySim ();
						GameManager.Instance.NumberDeathZombies 				= GameManager.Instance.NumberDeathZombies + 1;
					}
				}
			}
		}
		
		// Zombie search and civilian search each run every frame; each returns early for the wrong
		// side, so one sim only ever uses one of them.
		findCivilByDistance();
		findZombieByDistance();
	}
	
	/// <summary>
	/// Removes the icon, stars, debug label and any attached cat; the sim's own GameObject is not
	/// destroyed here.
	/// </summary>
	public void DestroySim()
	{
		RemoveIconSim();
		RemoveStarsStunned();
		if(txtStateDebug != null)
		{
			Destroy (txtStateDebug.gameObject);
		}
		
		RemoveCat();
	}
	
	/// <summary>
	/// Lets the cat run its own teardown through DestroyCat before its object is destroyed.
	/// </summary>
	public void RemoveCat()
	{
		CatAttacher catAttacher 			= transform.GetComponent<CatAttacher>();
		if(catAttacher != null)
		{
			if(catAttacher.cat != null)
			{
				catAttacher.cat.GetComponent<CatController>().DestroyCat();							
				Destroy(catAttacher.cat);
			}
		}



	}
	
	/// <summary>
	/// Finds the zombie by distance.
	/// </summary>
	private void findZombieByDistance()
	{
		// For civilians and police that are not MOBILE or MUSIC skins, and only in idle, patrol or
		// warn states. It looks only in the facing direction, within DistanceSearchWarn, or within
		// DistanceSearch for police.
		if(!Stats.Infected && Stats.TSkin != Skin.MOBILE_SKIN && Stats.TSkin != Skin.MUSIC_SKIN)
		{
			if(Stats.CurrentState == State.C_IDLE
			   || Stats.CurrentState == State.C_PATROL_DISTANCE 
			   || Stats.CurrentState == State.C_WARN )
			{
				List<State> listStates					= new List<State>();
				listStates.Add(State.Z_ATTACK);
				listStates.Add(State.Z_CHASE);
				listStates.Add(State.Z_HUNT);
				listStates.Add(State.Z_IDLE);		
				

				bool findByBoth							= false;
				GameManager.DirectionFindType fType		= GameManager.DirectionFindType.LEFT;
				if(Stats.Direction == DirectionType.LEFT)
				{
					fType								= GameManager.DirectionFindType.LEFT;
				}
				else if(Stats.Direction == DirectionType.RIGHT)
				{
					fType								= GameManager.DirectionFindType.RIGHT;
				}
				
				float distance							= SetupAlertSim.DistanceSearchWarn;
				if(Stats.TSkin == Skin.POLY_SKIN)
				{
					distance							= SetupPolyEnforce.DistanceSearch;
				}

				Transform findCat						= null;
				bool thereIsCat							= false;
				// Only special-enforcement police also search for the cat; whichever of cat and
				// zombie is nearer becomes the target.
				if(Stats.TSkin == Skin.POLY_SKIN && Stats.TypeOfficer == TOfficer.OFFICER_SPECIAL_ENFORCEMENT)
				{
					bool isCat							= GameManager.Instance.GetCatByDirection(this, out findCat, fType, distance);
					if(isCat)
					{
						thereIsCat						= true;
					}
				}

				SimController findSim					= null;
				bool isZombie							= GameManager.Instance.GetSimByDirection(this, out findSim, fType, true, findByBoth, listStates, distance);
				// The IDSim check stops a sim from finding itself.
				if(isZombie && findSim.Stats.IDSim != Stats.IDSim)
				{
					if(Stats.TSkin == Skin.POLY_SKIN)
					{
						if(thereIsCat)
						{
							float distanceCat				= Vector2.Distance(new Vector2(findCat.position.x,findCat.position.y),new Vector2(transform.position.x,transform.position.y));
							float distanceZombie			= Vector2.Distance(new Vector2(findSim.transform.position.x, findSim.transform.position.y), new Vector2(transform.position.x, transform.position.y));
							if(distanceCat < distanceZombie)
							{
								Stats.CatChasePoly					= findCat;
								Stats.SimZombie						= null;
								ChangeState(State.C_ALERT);
							}
							else
							{
								Stats.SimZombie						= findSim;
								Stats.CatChasePoly					= null;
								ChangeState(State.C_ALERT);
							}
						}
						else
						{
							Stats.SimZombie							= findSim;
							Stats.CatChasePoly						= null;
							ChangeState(State.C_ALERT);
						}
					}
					else
					{
						// A civilian reacts only to a zombie other than the one it already knows
						// about, so seeing the same zombie every frame does not keep re-entering
						// C_WARN.
						bool isNew							= false;
						if(Stats.SimZombie != null)
						{
							if(findSim.Stats.IDSim != Stats.SimZombie.Stats.IDSim)
							{
								isNew						= true;
							}
						}
						else
						{
							isNew						= true;
						}
						
						if(isNew)
						{
							Stats.SimZombie						= findSim;
							// DirectionWarn points away from the zombie: a zombie at or left of
							// the civilian sends it right.
							if(Stats.SimZombie.transform.position.x <= transform.position.x)
							{
								SetupAlertSim.DirectionWarn = DirectionType.RIGHT;
							}
							else
							{
								SetupAlertSim.DirectionWarn = DirectionType.LEFT;
							}

							if(Stats.CurrentState == State.C_WARN)
							{
								ChangeState(State.C_WARN);
							}
							else
							{
								ChangeState(State.C_WARN);
							}
						}
					}
				}
				else
				{
					// No zombie was found, but special-enforcement police still go to C_ALERT for
					// a cat.
					if(thereIsCat)
					{
						Stats.SimZombie						= null;
						Stats.CatChasePoly					= findCat;
						ChangeState(State.C_ALERT);
					}
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Finds the sim by distance.
	/// </summary>
	private void findCivilByDistance()
	{
		
		// For zombies in hunt, idle or chase. It looks in the facing direction within
		// DistanceSearchWarn for civilians that are idle, patrolling, warned, alert, shooting or
		// stunned.
		if(Stats.Infected)
		{
			if(Stats.CurrentState == State.Z_HUNT
			   || Stats.CurrentState == State.Z_IDLE
			   || Stats.CurrentState == State.Z_CHASE)
			{
				List<State> listStates					= new List<State>();
				listStates.Add(State.C_IDLE);
				listStates.Add(State.C_PATROL_DISTANCE);
				listStates.Add(State.C_WARN);
				listStates.Add(State.C_ALERT);
				listStates.Add(State.C_SHOOT);
				listStates.Add(State.STUNNED);
				
				// BOTH is only a starting value; with LEFT and RIGHT the only defined directions,
				// one branch below replaces it.
				GameManager.DirectionFindType fType			= GameManager.DirectionFindType.BOTH;
				if(Stats.Direction == DirectionType.LEFT)
				{
					fType									= GameManager.DirectionFindType.LEFT;
				}
				else if(Stats.Direction == DirectionType.RIGHT)
				{
					fType									= GameManager.DirectionFindType.RIGHT;
				}
				
				
				
				float distance								= SetupAlertSim.DistanceSearchWarn;
				
				
				SimController findSim						= null;
				bool isCivil								= GameManager.Instance.GetSimByDirection(this, out findSim, fType, false, false, listStates, distance);
				if(isCivil)
				{
					if(Stats.CurrentState == State.Z_CHASE)
					{
						// While chasing, the zombie switches to a closer civilian only if no other
						// zombie hunts that one. Example: current target 120 away and new civilian
						// 80 away, so it switches and releases the old one.
						if(Stats.SimChase != null && Stats.SimChase.Stats.IDSim != findSim.Stats.IDSim && Stats.IDSim != findSim.Stats.IDSim)
						{
							if(findSim.Stats.SimHunted == null)
							{
								float distanceChaseSimToZombie	= Vector2.Distance(transform.position, Stats.SimChase.transform.position);
								float distanceNewSimToZombie	= Vector2.Distance(transform.position, findSim.transform.position);
								if(distanceChaseSimToZombie > distanceNewSimToZombie)
								{
									Stats.SimChase.Stats.SimHunted			= null;
									Stats.SimChase							= findSim;
									findSim.Stats.SimHunted					= this;
								}
							}
						}
					}
					else
					{
						
						if(Stats.IDSim != findSim.Stats.IDSim)
						{
							bool isNew										= false;

							// Another zombie already hunts this civilian: this zombie takes over
							// only if it is closer, and the old hunter, if chasing, is sent back
							// to Z_HUNT.
							if(findSim.Stats.SimHunted != null)
							{
								float distanceSimInfected					= Vector2.Distance(transform.position, findSim.transform.position);
								float distanceSimUninfected					= Vector2.Distance(findSim.Stats.SimHunted.transform.position, findSim.transform.position);
								if(distanceSimInfected < distanceSimUninfected)
								{
									if(findSim.Stats.SimHunted.Stats.CurrentState == State.Z_CHASE)
									{
										if(findSim.Stats.SimHunted.Stats.Infected)
										{
											findSim.Stats.SimHunted.Stats.SimChase			= null;
											findSim.Stats.SimHunted.ChangeState(SimController.State.Z_HUNT);
										}
									}

									Stats.SimChase									= findSim;
									findSim.Stats.SimHunted							= this;

									isNew											= true;
								}
							}
							else
							{
								isNew											= true;
							}

							if(isNew)
							{
								Stats.SimChase									= findSim;
								findSim.Stats.SimHunted							= this;
								ChangeState(State.Z_CHASE);
							}

						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Updates the bullet.
	/// </summary>
	private void updateBullet()
	{
		// Fires every TimeSpawnBullet seconds while InstBullet is set. Each shot spawns ahead of
		// the sim by its CharacterController radius plus 20 on x, and radius plus 20 above on y.
		// Example: radius 30 facing left at x 500 spawns at x 450.
		if(SetupPolyEnforce.InstBullet)
		{
			SetupPolyEnforce.UpdateTimeSpawnBullet						= SetupPolyEnforce.UpdateTimeSpawnBullet + Time.deltaTime;
			if(SetupPolyEnforce.UpdateTimeSpawnBullet >= SetupPolyEnforce.TimeSpawnBullet)
			{
				SetupPolyEnforce.UpdateTimeSpawnBullet					= 0.0f;

				float posX												= transform.position.x;
				float characterRadio									= transform.GetComponent<CharacterController>().radius;
				float biasOffset										= 20.0f;
				Quaternion quaternioBullet								= Quaternion.identity;
				if(Stats.Direction == DirectionType.LEFT)
				{
					posX												= posX - (characterRadio + biasOffset);
				}
				else if(Stats.Direction == DirectionType.RIGHT)
				{
					posX												= posX + (characterRadio + biasOffset);
				}

				Vector3 newBulletPos									= new Vector3(posX, transform.position.y+characterRadio + 20.0f, transform.position.z+0.1f);
				GameObject newBullet									= Instantiate(SetupPolyEnforce.PrefabBullet, newBulletPos, quaternioBullet) as GameObject;
				Bullet bullet											= newBullet.transform.GetComponent<Bullet>();
				if(bullet != null)
				{
					// Each shot returns the officer to C_ALERT; the zombie target is preferred,
					// and the cat is targeted only while a CatController remains under it.
					ChangeState(SimController.State.C_ALERT);
					if(Stats.SimZombie != null)
					{
						bullet.SetBullet(Stats.SimZombie, this);
					}
					else if(Stats.CatChasePoly != null)
					{
						CatController catCon			= Stats.CatChasePoly.GetComponentInChildren<CatController>();
						if(catCon != null)
						{
							bullet.SetBullet(Stats.CatChasePoly, this);
						}
						else
						{
							Stats.CatChasePoly			= null;
							ChangeState(SimController.State.C_ALERT);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the bar.
	/// </summary>
	public void ResetBar()
	{
		// Only acts when a bar exists. It clears the infecting flag and percentage, recomputes the
		// seven sub-step sizes, and puts the clip x back to -1.0, the lower end of the range the
		// tick step clamps to.
		if(SetupBarInfectedSim.IsInstanceInfectedBar)
		{
			Stats.IsInfecting										= false;
			SetupBarInfectedSim.PercentInfected							= 0.0f;
			SetupBarInfectedSim.UpdateTimeClippedX						= 0.0f;
			
			float amountTimes											= 7.0f;
			SetupBarInfectedSim.DeltaTimeUpdateClippedX				= SetupBarInfectedSim.DeltaTimePInfected / amountTimes;
			SetupBarInfectedSim.AmountInfectedClippedTime				= SetupBarInfectedSim.AmountInfectedClipped / amountTimes;
			Rect rectAux											= new Rect(-1.0f, SetupBarInfectedSim.InstaceClippedIB.ClipRect.y, SetupBarInfectedSim.InstaceClippedIB.ClipRect.width, SetupBarInfectedSim.InstaceClippedIB.ClipRect.height);
			SetupBarInfectedSim.InstaceClippedIB.ClipRect				= rectAux;
		}
	}
	
	
	/// <summary>
	/// Updates the infected bar.
	/// </summary>
	private void updateInfectedBar()
	{
		
		// The first call creates the bar 130 units above the sim and splits each tick into seven
		// clip sub-steps. With defaults that is 0.25 / 7, about 0.036 s, and 0.1 / 7, about 0.014
		// in x.
		if(!SetupBarInfectedSim.IsInstanceInfectedBar)
		{
			Stats.IsInfecting										= true;
			Vector3 posInfectedBar									= new Vector3(transform.position.x, transform.position.y+130.0f, transform.position.z-5.0f);
			SetupBarInfectedSim.InstanceIB							= Instantiate(SetupBarInfectedSim.InfectedBar, posInfectedBar, Quaternion.identity) as GameObject;
			SetupBarInfectedSim.InstaceClippedIB					= SetupBarInfectedSim.InstanceIB.transform.FindChild("InfectedBar").transform.GetComponent<tk2dClippedSprite>();
			SetupBarInfectedSim.IsInstanceInfectedBar				= true;
			
			float amountTimes										= 7.0f;
			SetupBarInfectedSim.PercentInfected						= 0.0f;
			SetupBarInfectedSim.UpdateTimeClippedX					= 0.0f;
			SetupBarInfectedSim.DeltaTimeUpdateClippedX			= SetupBarInfectedSim.DeltaTimePInfected / amountTimes;
			SetupBarInfectedSim.AmountInfectedClippedTime			= SetupBarInfectedSim.AmountInfectedClipped / amountTimes;
		}
		
		if(SetupBarInfectedSim.IsInstanceInfectedBar)
		{
			SetupBarInfectedSim.UpdateTimeClippedX					= SetupBarInfectedSim.UpdateTimeClippedX + Time.deltaTime;
			// Sub-steps move the clip without clamping; only the tick step below clamps x to [-1,
			// 0].
			if(SetupBarInfectedSim.UpdateTimeClippedX >= SetupBarInfectedSim.DeltaTimeUpdateClippedX)
			{
				SetupBarInfectedSim.UpdateTimeClippedX				= 0.0f;
				
				float positionX										= SetupBarInfectedSim.InstaceClippedIB.ClipRect.x + SetupBarInfectedSim.AmountInfectedClippedTime;
				Rect rectAux										= new Rect(positionX, SetupBarInfectedSim.InstaceClippedIB.ClipRect.y, SetupBarInfectedSim.InstaceClippedIB.ClipRect.width, SetupBarInfectedSim.InstaceClippedIB.ClipRect.height);
				SetupBarInfectedSim.InstaceClippedIB.ClipRect		= rectAux;
			}
		}
		
		
		SetupBarInfectedSim.UpdateTimePInfected						= SetupBarInfectedSim.UpdateTimePInfected + Time.deltaTime;
		if(SetupBarInfectedSim.UpdateTimePInfected >= SetupBarInfectedSim.DeltaTimePInfected)
		{
			
			SetupBarInfectedSim.UpdateTimePInfected					= 0.0f;
			
			// 10 per 0.25 s tick reaches 100 on the tenth tick, about 2.5 s after the bar appears.
			SetupBarInfectedSim.PercentInfected						= SetupBarInfectedSim.PercentInfected + SetupBarInfectedSim.AmountInfected;
			
			float positionX											= Mathf.Clamp(SetupBarInfectedSim.InstaceClippedIB.ClipRect.x + SetupBarInfectedSim.AmountInfectedClippedTime, -1.0f, 0.0f);
			Rect rectAux											= new Rect(positionX, SetupBarInfectedSim.InstaceClippedIB.ClipRect.y, SetupBarInfectedSim.InstaceClippedIB.ClipRect.width, SetupBarInfectedSim.InstaceClippedIB.ClipRect.height);
			SetupBarInfectedSim.InstaceClippedIB.ClipRect			= rectAux;
			
			if(SetupBarInfectedSim.PercentInfected >= 100.0f)
			{
				// The bar is removed first, so the next infection starts a fresh one; the Infected
				// check keeps the counters from being bumped twice.
				DestroyInfectedBar();
				
				if(!Stats.Infected)
				{
					endIsInfected();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Turns the sim into a zombie, counts it on GameManager and spawns coins. The hunt state is
	/// entered before Infected is set. IsLastInfected is asked after both counters go up, so it
	/// sees this sim counted.
	/// </summary>
	private void endIsInfected()
	{
		if(SetupLoveCatSim.IsLoveCat && SetupLoveCatSim.IsAffectAllZombies)
		{
			SetupLoveCatSim.IsAffectedLoveCat							= true;
		}
		RemoveIconSim();
		ChangeState(SimController.State.Z_HUNT);
		Stats.Infected													= true;
		bool lastInfected												= false;
		
		GameManager.Instance.NumberInfected 							= GameManager.Instance.NumberInfected + 1;
		GameManager.Instance.TotalNumberInfected 						= GameManager.Instance.TotalNumberInfected + 1;
		lastInfected 													= GameManager.Instance.IsLastInfected();

		// Coins start 30 units left and step 30 right, and directionSpawn runs from -1 upward.
		// With the default 3 coins: x-30, x, x+30 with directions -1, 0, 1.
		float posx														= transform.position.x - 30.0f;

		for(int i = 0; i < SetupCoinsSim.NumInstanceCoins; i++)
		{
			Vector3 posCoin												= new Vector3(posx, transform.position.y+10.0f, transform.position.z-5.0f);
			GameObject coinObject										= Instantiate(SetupCoinsSim.PrefabCoin,posCoin, Quaternion.identity) as GameObject;
			Coin coin													= coinObject.GetComponent<Coin>();
			coin.GetComponent<ConfigZ>().Number_Floor					= Stats.Number_Floor;
			posx														= posx + 30.0f;

			coin.directionSpawn											= i-1;



			if(lastInfected)
			{
				coin.coinFromLastSim	= true;
			}
		}
		
		Stats.IsInfecting												= false;
	}
	/// <summary>
	/// Destroies the infected bar.
	/// </summary>
	public void DestroyInfectedBar()
	{
		
		// Also removes the love-cat arrow. Resetting IsInstanceInfectedBar lets the next
		// updateInfectedBar create a new bar.
		removeArrowLoveCat();
		
		if(SetupBarInfectedSim.InstanceIB != null)
		{
			Destroy (SetupBarInfectedSim.InstanceIB);
			SetupBarInfectedSim.PercentInfected						= 0.0f;
			SetupBarInfectedSim.IsInstanceInfectedBar				= false;
		}
	}
	
	/// <summary>
	/// Sets the death.
	/// </summary>
	public void SetDeath()
	{
		// Clears every link to other sims and hides the warning circle; the state change itself is
		// left to the caller.
		Stats.SimZombie												= null;
		Stats.SimChase												= null;
		Stats.SimHunted												= null;
		
		if(Settings.HelperCircleWarn != null)
		{
			Settings.HelperCircleWarn.DisableCircle();
		}
	}
	
	/// <summary>
	/// In order not to have null references one have to reset the values each frame so as they not reference to destroied objects
	/// </summary>
	private void checkLinkSims()
	{
		// Each reference to a sim now in Z_DEATH is cleared here, every LateUpdate, before that
		// sim destroys itself.
		if(Stats.SimZombie != null)
		{
			if(Stats.SimZombie.Stats.CurrentState == State.Z_DEATH)
			{
				Stats.SimZombie											= null;
			}
		}
		
		if(Stats.SimChase != null)
		{
			if(Stats.SimChase.Stats.CurrentState == State.Z_DEATH)
			{
				Stats.SimChase											= null;
			}
		}
		
		if(Stats.SimHunted != null)
		{
			if(Stats.SimHunted.Stats.CurrentState == State.Z_DEATH)
			{
				Stats.SimHunted											= null;
			}
		}
	}
	
	/// <summary>
	/// Marks the sim as under the love-cat effect at the given position and radius, and shows its
	/// arrow if none exists yet.
	/// </summary>
	public void SetLoveCat(Vector2 position, float radio)
	{
		SetupLoveCatSim.IsLoveCat									= true;
		SetupLoveCatSim.PositionLoveCat								= position;
		SetupLoveCatSim.RadiusLoveCat								= radio;
		instArrowLoveCat();
	}
	
	/// <summary>
	/// The arrow sits 0.15 units behind the sim on z and starts flipped toward the cat's x.
	/// </summary>
	private void instArrowLoveCat()
	{
		if(SetupLoveCatSim.InstArrowLoveCat == null)
		{
			float biasZ												= 0.15f;
			Vector3 posArrowpoint									= new Vector3(transform.position.x, transform.position.y, transform.position.z + biasZ);
			SetupLoveCatSim.InstArrowLoveCat						= Instantiate(SetupLoveCatSim.PrefabArrowLoveCat, posArrowpoint, Quaternion.identity) as GameObject;

			if(SetupLoveCatSim.PositionLoveCat.x < transform.position.x)
			{
				setDirArrowLoveCat(DirectionType.LEFT);
			}
			else
			{
				setDirArrowLoveCat(DirectionType.RIGHT);
			}
		}
	}

	/// <summary>
	/// Direction is shown by mirroring the sprite: flipped for left, unflipped for right.
	/// </summary>
	private void setDirArrowLoveCat(DirectionType dir)
	{
		if(SetupLoveCatSim.InstArrowLoveCat != null)
		{
			tk2dSprite spriteArrow			= SetupLoveCatSim.InstArrowLoveCat.transform.GetComponent<tk2dSprite>();
			if(spriteArrow != null)
			{
				if(dir == DirectionType.LEFT)
				{
					spriteArrow.FlipX 					= true;
				}
				else
				{
					spriteArrow.FlipX 					= false;
				}
			}
		}
	}
	
	/// <summary>
	/// The arrow follows the sim each frame and re-aims only while the sim moves. It is removed
	/// when a moving uninfected sim goes beyond RadiusLoveCat of the cat, or at once when the sim
	/// is infected.
	/// </summary>
	private void updateArrowLoveCat()
	{
		if(SetupLoveCatSim.InstArrowLoveCat != null)
		{
			float biasZ												= 0.15f;
			Vector3 posArrowpoint									= new Vector3(transform.position.x, transform.position.y, transform.position.z + biasZ);
			SetupLoveCatSim.InstArrowLoveCat.transform.position		= posArrowpoint;

			if(!Stats.Idle)
			{
				if(SetupLoveCatSim.PositionLoveCat.x < transform.position.x)
				{
					setDirArrowLoveCat(DirectionType.LEFT);
				}
				else
				{
					setDirArrowLoveCat(DirectionType.RIGHT);
				}
			}

			if(!Stats.Idle && !Stats.Infected)
			{
				Vector2 posLoveCat										= new Vector2(SetupLoveCatSim.PositionLoveCat.x, SetupLoveCatSim.PositionLoveCat.y);
				Vector2 posThisSim										= new Vector2(transform.position.x, transform.position.y);
				float distance											= Vector2.Distance(posLoveCat, posThisSim);
				if(distance > SetupLoveCatSim.RadiusLoveCat)
				{
					removeArrowLoveCat();
				}
			}
			
			if(Stats.Infected)
			{
				removeArrowLoveCat();
			}
		}
	}

	/// <summary>
	/// Only destroys the arrow; IsLoveCat stays as it was, unlike removeEffectLoveCat.
	/// </summary>
	private void removeArrowLoveCat()
	{
		if(SetupLoveCatSim.InstArrowLoveCat != null)
		{
			Destroy(SetupLoveCatSim.InstArrowLoveCat);
		}
	}
	
	/// <summary>
	/// Ends the effect fully: arrow gone and IsLoveCat cleared.
	/// </summary>
	public void removeEffectLoveCat()
	{
		removeArrowLoveCat ();
		SetupLoveCatSim.IsLoveCat									= false;
	}
	
	/// <summary>
	/// Raises the draw gizmos event. <see cref="http://docs.unity3d.com/ScriptReference/MonoBehaviour.OnDrawGizmos.html"/>.
	/// </summary>
	void OnDrawGizmos()
	{
		// Editor view: red for the search radius the sim uses (DistanceSearch for police), blue
		// for the warning radius while turning into a zombie, and yellow for the patrol span,
		// drawn to the right of the sim.
		Gizmos.color 												= Color.red;
		if(Stats.TSkin == Skin.POLY_SKIN)
		{
			Gizmos.DrawWireSphere(transform.position, SetupPolyEnforce.DistanceSearch);
		}
		else
		{
			Gizmos.DrawWireSphere(transform.position, SetupAlertSim.DistanceSearchWarn);
		}
		
		if(Stats.CurrentState == State.INFECT_ZOMBIE)
		{
			Gizmos.color											= Color.blue;
			Gizmos.DrawWireSphere(transform.position, SetupAlertSim.DistanceSearchWarn);
		}
		
		if(SetupInitSim.IntialState == State.C_PATROL_DISTANCE)
		{
			Gizmos.color											= Color.yellow;
			Gizmos.DrawLine(transform.position, transform.position+Vector3.right*SetupSimPatrol.DistancePatrol);
			Gizmos.DrawSphere(transform.position+Vector3.right*SetupSimPatrol.DistancePatrol, 5.0f);
		}
	}

	/// <summary>
	/// Rest time in Z_IDLE before manageStates sends the zombie back to Z_HUNT; updateTimeResetHunt
	/// counts toward it and is zeroed on each return to hunting.
	/// </summary>
	private float deltaTimeResetHunt			= 0.7f;
	private float updateTimeResetHunt			= 0.0f;
	#endregion
}
