/*
 * Runs one level of a Unity game in which sims get infected and cats are placed: it finds the
 * level's sims, cats and cracks, keeps infection, loss and death counts, runs the level timers,
 * and chooses the end panel and star award. InitScene must run before the first Update, because
 * Update, the proximity searches and the count setters all read the sim list it builds. The
 * NumberInfected and NumberDeathZombies setters, the per-frame timers and the per-frame end check
 * all funnel into ShowEndPanel. ShowEndPanel either opens a panel at once or arms a delay that
 * updateShowEndPanel counts down, and enablePanel then shows a panel once per level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Other scripts reach this component through the static Instance set in Awake; its nested
/// serializable classes group level settings, runtime stats, scene geometry, cat counts and UI
/// references.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Per-level settings plus the state of the delayed end panel, which updateShowEndPanel and
    /// enablePanel read and write through the properties below.
    /// </summary>
    [Serializable]
    public class SettingInitLevel
    {
        public bool helpMode = false; 
        public bool tutorialMode = false; 

        /// <summary>
        /// Set by the first enablePanel call that gets past its guard, so any later request in the
        /// same level only pauses the music.
        /// </summary>
        private bool     enablePanel = false;

        /// <summary>
        /// True while ShowEndPanel has asked for a delayed panel and updateShowEndPanel is still
        /// adding frame time to TimeUpdateShowPanel.
        /// </summary>
        private bool     waitingToShowPanel = false;
        public float    DelayShowPanel = 0.8f;
        public float    DelayShowPanelSimBoundaries = 2.0f;
        /// <summary>
        /// InitScene overwrites this with DelayShowPanel, so 0.5 only holds if InitScene never
        /// runs.
        /// </summary>
        private float    timeShowPanel=0.5f;
        private float  timeUpdateShowPanel=0.0f; 

        /// <summary>
        /// InitScene replaces both numbers with values parsed from the scene name, and they key the
        /// stars saved in enablePanel.
        /// </summary>
        public int NumberWorld = 0; 
        public int NumberLevel = 0; 
        public string NameNextLevel = "";

        public TGAME  TypeOfGame = TGAME.CAMPAIGN;

        /// this parameters change by world level: number sim
        public int NumberBronzeInfected = 0;
        public int NumberSilverInfected = 0;
        public int NumberGoldInfected = 0;
        public AudioClip       MusicLevel;

        public bool EnablePanel
        {
            set { enablePanel =value; }
            get {  return enablePanel;  }
        }
        public bool WaitingToShowPanel
        {
            set { waitingToShowPanel = value;}
            get { return waitingToShowPanel; }
        }
        public float TimeShowPanel
        {
            set {timeShowPanel = value;}
            get{ return timeShowPanel;  }
        }
        public float TimeUpdateShowPanel
        {
            set { timeUpdateShowPanel =value;}
            get { return timeUpdateShowPanel;}
        }
        /// <summary>
        /// Panel kind remembered by ShowEndPanel for a delayed show, then passed to enablePanel
        /// when the delay runs out.
        /// </summary>
        private TypePanel tPanelToShow;
        public TypePanel TPanelToShow
        {
            set { tPanelToShow = value; }
            get { return tPanelToShow; }
        }
        /// <summary>
        /// Chooses between two hard-coded heights and positions for the green floor sprite in
        /// InitScene.
        /// </summary>
        public bool VariousHeights = false;
    }

    /// <summary>
    /// Timer and result state for the current level. UpdateTimer counts down from TimeLevel, and
    /// UpdateTimerOutNoCats counts down from TimeOutNoCats.
    /// </summary>
    [Serializable]
    public class GameManagerStats
    {
        public int HoursLeft;
        public int MinutesLeft;
        public int SecondsLeft;
        /// <summary>
        /// Enabled by InitScene and cleared when the level timer reaches zero; only while it is
        /// true does updateTimeLevel count down UpdateTimer.
        /// </summary>
        private   bool   startTimer;   
        private   float  updateTimer; 
        public float TimeLevel= 150.0f;        
        /// <summary>
        /// Seconds the level may go on once no cats are left and nobody is infected, before it ends
        /// with the no-cats timeout panel.
        /// </summary>
        public float TimeOutNoCats = 15.0f;  
        private bool startTimerOutNoCats=false; 
        private float  updateTimerOutNoCats; 
        /// <summary>
        /// Written by the NumberInfected setter and by enablePanel from the bronze threshold. It
        /// stops both timers and makes ShowEndPanel record the level as won.
        /// </summary>
        private bool winLevel;
        /// <summary>
        /// Once set by ShowEndPanel, it stops updateTimeLevel and the per-frame death-cat check.
        /// </summary>
        private bool endLevel=false;
        private int levelCoins = 0;
        private int totalCoins = 0;

        public bool StartTimer
        {
            set { startTimer = value;    }
            get { return startTimer;     }
        }
        public float UpdateTimer
        {
            set {updateTimer=value;}
            get {return updateTimer;}
        }
        public bool StartTimerOutNoCats
        {
            set { startTimerOutNoCats = value; }
            get { return startTimerOutNoCats; }
        }
        public float UpdateTimerOutNoCats
        {
            set { updateTimerOutNoCats=value;     }
            get { return updateTimerOutNoCats;    }
        }
        /// <summary>
        /// Splits the remaining seconds into display fields. MinutesLeft is whole minutes of the
        /// total, and SecondsLeft is the remainder in the current minute; with updateTimer 150.7
        /// this gives 0 hours, 2 minutes and 30 seconds.
        /// </summary>
        public void ConvertTime()
        {
            HoursLeft = (int)(updateTimer / 3600);
            MinutesLeft = (int)(updateTimer / 60.0f);
            SecondsLeft = (int)(updateTimer % 60);
        }

        public bool WinLevel
        {
            set {winLevel=value;   }
            get {return winLevel;   }
        }
        public bool EndLevel
        {
            set { endLevel = value; }
            get { return endLevel; }
        }
        public int LevelCoins
        {
            set { levelCoins = value; }
            get { return levelCoins; }
        }
        public int TotalCoins
        {
            set { totalCoins = value; }
            get { return totalCoins; }
        }
    }

    /// <summary>
    /// Scene geometry values: depth planes, floor extents and far off-screen points.
    /// </summary>
    [Serializable]
    public class SimSettings
    {
        private float zBackStage=200.0f;
        public float ZBackStage
        {
            set { zBackStage = value;}
            get { return zBackStage;}
        }

        private float farZSim = -10.0f;
        public float FarZSim
        {
            set { farZSim = value; }
            get { return farZSim; }
        }
        private float farZ = -5.0f;
        public float FarZ
        {
            set { farZ = value; }
            get { return farZ; }
        }

        //container of all levels in the scene: matriz<x,y> in x: number of floor,y left position and y+1: right position
        private float[,] listFloorLimit  = {{14.0f,168.0f}, {345.0f,567.0f}}; //left position floor,left position floor...
        public float[,] ListFloorLimit
        {
            get{ return listFloorLimit;}
        }
        /// <summary>
        /// Vertical spacing between floors. It only has a getter, so it is fixed at 325 unless this
        /// class is edited.
        /// </summary>
        private float floorDistance=325.0f;
        public float FloorDistance
        {get{return floorDistance;}}
        public float WidthFloor=183.0f;

        public float OffsetZFloor= 60.0f;
        /// <summary>
        /// Default horizontal limits of the floor area, -2200 to 2200, which other code may change
        /// through the setters.
        /// </summary>
        private float floorLeftLimit= -2200.0f;
        public float FloorLeftLimit
        {
            set { floorLeftLimit = value; }
            get { return floorLeftLimit; }
        }
        private float floorRightLimit= 2200.0f;
        public float FloorRightLimit
        {
            set { floorRightLimit = value;  }
            get { return floorRightLimit; }
        }

        /// <summary>
        /// Far-away points to the left and right at height 100 and depth -10; they can only be
        /// read.
        /// </summary>
        private Vector3 leftFar = new Vector3(-3000.0f,100.0f,-10.0f);
        public Vector3 LeftFar
        {
            get { return leftFar;}
        }

        private Vector3 rightFar = new Vector3(3000.0f, 100.0f, -10.0f);
        public Vector3 RightFar
        {
            get { return rightFar;}
        }


    }

    /// <summary>
    /// Cat stock for the level. Designer counts per cat type are copied into Current fields by
    /// InitCats, and the totals drive the golden-star and all-cats-dead checks.
    /// </summary>
    [Serializable]
    public class Cats
    {
        public enum TypeCat { NONE_CAT, BASE_CAT, LOVE_CAT, TRIPLE_CAT, DUPLICATOR_CAT, SPEED_CAT, BOMB_CAT };

        public int BaseCat;
        /// <summary>
        /// NonSerialized keeps the runtime counts out of the inspector and out of saved data, so
        /// InitCats reloads them from the designer value at each level start.
        /// </summary>
        [System.NonSerialized]
        public int CurrentBaseCat;

        public int LoveCat;
        [System.NonSerialized]
        public int CurrentLoveCat;

        public int TripleCat;
        [System.NonSerialized]
        public int CurrentTripleCat;

        public int DuplicatorCat;
        [System.NonSerialized]
        public int CurrentDuplicatorCat;

        public int BombCat;
        [System.NonSerialized]
        public int CurrentBombCat;


        /// <summary>
        /// Slots for cats given in campaign mode; InitCats counts each slot that is not NONE_CAT
        /// toward totalCat.
        /// </summary>
        public TypeCat[] CatCampaingLevel=new TypeCat[6];
        
        /// <summary>
        /// Cats still available. InitCats sets it to totalCat, and TakeCat and RemoveCatFloor lower
        /// it but never below zero. At zero, updateTimeLevel may start the no-cats timeout.
        /// </summary>
        private int currentTotalCat = 0;
        public int CurrentTotalCat { get { return currentTotalCat; } set { currentTotalCat = value; } }
        /// <summary>
        /// Campaign slots plus floor cats counted at InitCats; it is the cap for death counts and
        /// the base for the cats-used figure.
        /// </summary>
        private int totalCat=0;
        /// <summary>
        /// Most cats that may be used and still earn gold; zero or less means no limit, and
        /// InitCats lowers it to totalCat when it is larger.
        /// </summary>
        public int MaxCatsGoldenStar=0;
        private List<Transform> listCatsFloor=new List<Transform>();
        public List<Transform> ListCatsFloor
        {
            get { return listCatsFloor; }
        }
        private int numberDeathCats = 0;
        public int NumberDeathCats
        {
            get{return numberDeathCats;   }
        }

        /// <summary>
        /// Cats used is totalCat minus currentTotalCat. With 6 total, 2 left and a limit of 4, the
        /// player used 4 cats, 4 is within 4, and the result is true. A limit of zero or less also
        /// gives true.
        /// </summary>
        public bool IsUsedMinCats()
        {
            bool usedMin=false;
            if (MaxCatsGoldenStar <= 0)
            {
                usedMin = true;
            }
            else
            {
                if ((totalCat - currentTotalCat) <= MaxCatsGoldenStar)
                {
                    usedMin = true;
                }
            }
            return usedMin;
        }
        /// <summary>
        /// Lowers the available count without touching the floor list; the count stops at zero.
        /// </summary>
        public void TakeCat()
        {
            currentTotalCat--;
            if (currentTotalCat < 0)
            {
                currentTotalCat = 0;
            }
        }
        /// <summary>
        /// Removes the transform from the floor list and lowers the available count, which stops at
        /// zero. A cat not in the list still lowers the count.
        /// </summary>
        public void RemoveCatFloor(Transform cat)
        {
            listCatsFloor.Remove(cat);
            currentTotalCat--;
            if (currentTotalCat < 0)
            {
                currentTotalCat = 0;
            }
        }
        /// <summary>
        /// Adds to the floor list only; the available and total counts stay as they are.
        /// </summary>
        public void AddCat(Transform cat)
        {
            listCatsFloor.Add(cat);
        }
        /// <summary>
        /// Keeps a reference to the list it is given rather than a copy, so later AddCat and
        /// RemoveCatFloor calls change the caller's list. It then resets the per-type counts and
        /// totals.
        /// </summary>
        public void InitCats(List<Transform> lCatsFloor)
        {
            listCatsFloor = lCatsFloor;
            CurrentBaseCat=BaseCat;
            CurrentLoveCat=LoveCat;
            CurrentTripleCat=TripleCat;
            CurrentDuplicatorCat=DuplicatorCat;
            CurrentBombCat = BombCat;

            totalCat=0;currentTotalCat=0;
            // Example: three non-NONE campaign slots and two floor cats give totalCat 5, so
            // currentTotalCat starts at 5 and a MaxCatsGoldenStar of 8 is lowered to 5.
            for (int i = 0; i < CatCampaingLevel.Length; i++)
            {
                if(CatCampaingLevel[i]!=TypeCat.NONE_CAT)
                {
                    totalCat++;
                }
            }
            totalCat += lCatsFloor.Count;
            currentTotalCat = totalCat;
            if (totalCat < MaxCatsGoldenStar)
            {
                MaxCatsGoldenStar = totalCat;
            }
        }
        /// <summary>
        /// Counts one dead cat, capped at totalCat so CheckDeathCats stays true without the count
        /// growing past the total.
        /// </summary>
        public void SetDeathCats()
        {
            numberDeathCats++;
            if (numberDeathCats > totalCat)
            {
                numberDeathCats = totalCat;
            }
        }
        /// <summary>
        /// True once every counted cat is dead. With totalCat 0 it is true from the start, so
        /// updateShowEndPanel ends the level as lost unless someone is infected.
        /// </summary>
        public bool CheckDeathCats()
        {
            if (numberDeathCats >= totalCat)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    /// <summary>
    /// UI references. Its init looks up the win, lose and pause panels by scene names, and it also
    /// holds the boundary, board and floor objects set in the inspector.
    /// </summary>
    [Serializable]
    public class SettingsPrefabs
    {
        private WinPanelController winPanel;
        private LosePanelController losePanel;
        public WinPanelController WinPanel
        {
            set {winPanel=value;}
            get{ return winPanel;}
        }
        public LosePanelController LosePanel
        {
            set { losePanel = value; }
            get { return losePanel; }
        }

        private GameObject pausePanel;
        public GameObject PausePanel
        {
            set { pausePanel = value;}
            get { return pausePanel;}
        }

        public GameObject LeftBoundary;
        public GameObject RightBoundary;
        public GameObject TableBoardParent;
        public GameObject CellObject;
        public Transform GreenFloor=null;

        /// <summary>
        /// Finds "GUICameraCampaign" by name and takes both panel controllers from it, then walks
        /// the child path "Anchor (MiddleCenter)" to "pausePanel". It must run before ShowEndPanel,
        /// which hides PausePanel.
        /// </summary>
        public void init()
        {
            GameObject win = GameObject.Find("GUICameraCampaign");
            winPanel=win.transform.GetComponent<WinPanelController>();
            losePanel= win.transform.GetComponent<LosePanelController>();
            pausePanel = win.transform.FindChild("Anchor (MiddleCenter)").transform.FindChild("pausePanel").gameObject;
        }
    }

    public enum DirectionFindType    { BOTH=0, LEFT=1, RIGHT=2 };
    /// <summary>
    /// Why a level ended. WIN_PANEL and NONE_PANEL have no case of their own in enablePanel, whose
    /// choice between win and lose rests on the bronze threshold. The two timeout kinds make the
    /// lose panel show its timeout variant.
    /// </summary>
    public enum TypePanel            { NONE_PANEL=0, WIN_PANEL=1, LOOSE_PANEL=2, TIMEOUT_PANEL=3, TIMEOUT_NOCATS_PANEL=4} ;
    public enum TGAME                { ARCADE=0, CAMPAIGN=1 };

    //modifiable for testing
    public SettingInitLevel SetupInitLevel;
    public GameManagerStats GameStats;
    public SimSettings      SimSetupSettings;
    
    /// <summary>
    /// Built by InitScene in tag-search order, and the index of each sim becomes its IDSim; it
    /// stays null until InitScene runs.
    /// </summary>
    private List<SimController> listSims;
    private List<Crack> listCracks;
 
    // colector sim and cat data
    public int numberInfected = 0;
    public int numberLostSims = 0;
    public int numberDeathZombies = 0;
    public int totalNumberInfected;
    public Cats SettingCats;

    /// initial
    public SettingsPrefabs SetupPrefabs;

    /// <summary>
    /// Set only by the first GameManager to run Awake; a later instance keeps running but is not
    /// reachable through Instance.
    /// </summary>
    private static GameManager    gameManager = null; 
    public static GameManager Instance
    {
        get{ return gameManager; }
    }
    private SoundManager          sound_Manager;

    public List<SimController> ListSims
    {
        set { listSims = value;}
        get { return listSims; }
    }
    public List<Crack> ListCracks
    {
        set { listCracks = value; }
        get { return listCracks; }
    }
    public int TotalNumberInfected
    {
        set {totalNumberInfected=value;}
        get { return totalNumberInfected; }
    }

    /// <summary>
    /// Each non-negative write recomputes WinLevel from the bronze threshold. Reaching gold ends
    /// the level at once with the win panel. Otherwise the level ends with NONE_PANEL once
    /// IsLastInfected is true. Example: with bronze 3 and gold 7, writing 4 marks a win but keeps
    /// playing, and writing 7 opens the win panel with no delay.
    /// </summary>
    public int NumberInfected
    {
        set
        {
            if (value >= 0)
            {
                numberInfected = value;
                bool show = true;
                if(numberInfected<SetupInitLevel.NumberBronzeInfected)
                {
                    GameStats.WinLevel = false;
                }
                else if (numberInfected >= SetupInitLevel.NumberBronzeInfected)
                {
                    GameStats.WinLevel = true;
                }
  
                if (numberInfected >= SetupInitLevel.NumberGoldInfected)
                {
                    GameStats.WinLevel = true;
                    show=false;
                    ShowEndPanel(TypePanel.WIN_PANEL, false);
                }
                if (show)
                {
                    if (IsLastInfected())
                    {
                        ShowEndPanel(TypePanel.NONE_PANEL, false);
                    }
                }
            }
            else
            {
                numberInfected = 0;
                GameStats.WinLevel = false;
            }
        }
        get { return numberInfected; }
    }

    /// <summary>
    /// Negative values are stored as zero; writing here starts no end check, and updateShowEndPanel
    /// reads the count each frame.
    /// </summary>
    public int NumberLostSims
    {
        set 
        {
            if (value >= 0)
            {
                numberLostSims = value;
            }
            else
            {
                numberLostSims = 0;
            }
        }
        get { return numberLostSims; }
    }

    /// <summary>
    /// A negative value is ignored. The first check ends the level when every sim is dead. The
    /// second ends it when the sims still alive cannot reach bronze: 10 sims, bronze 4 and 7 dead
    /// leave 3, which is under 4, so the lose panel opens. Both checks can fire for one write, and
    /// enablePanel's guard keeps it to one panel.
    /// </summary>
    public int NumberDeathZombies
    {
        set
        {
            if (value >= 0)
            {
                numberDeathZombies = value;
                if (numberDeathZombies >= listSims.Count)
                {
                    ShowEndPanel(TypePanel.LOOSE_PANEL, false);
                }
                if ((ListSims.Count - numberDeathZombies) < SetupInitLevel.NumberBronzeInfected)
                {
                    ShowEndPanel(TypePanel.LOOSE_PANEL, false);
                }
            }
        }
        get { return numberDeathZombies; }
    }

    /// <summary>
    /// True when all sims are infected, or when infected plus dead zombies covers the whole list,
    /// so that no sim is left to change the result.
    /// </summary>
    public bool IsLastInfected()
    {
        bool lastInfected = false;
        if (numberInfected == listSims.Count)
        {
            lastInfected = true;
        }
        else if ((numberDeathZombies + numberInfected) >= listSims.Count)
        {
            lastInfected = true;
        }
        return lastInfected;
    }

    //puase    
    private bool pauseGame = false;
    public bool PauseGame
    {
        set 
        {
            pauseGame = value;
            if (pauseGame)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = 1.0f;
            }
        }
        get { return pauseGame; }
    }

    public SoundManager Sound_Manager
    {
        set { sound_Manager = value;}
        get { return sound_Manager;}
    }
    public AudioClip WinLevelSound;
    public AudioClip LoseLevelSound;

    /// <summary>
    /// Awake runs before any Start, so other scripts' Start methods can rely on Instance once this
    /// object is awake.
    /// </summary>
    void Awake()
    {
        if(gameManager ==null)
        {
            gameManager = this;
        }
    }
    void Start()
    {
        // Help mode turns on from the second saved try onward.
        if (PlayerPrefsManager.GetTries() >= 2)
        {
            SetupInitLevel.helpMode = true;
        }
        else
        {
            SetupInitLevel.helpMode = false;
        }

        // The star checks are independent thresholds, so a total of 80 or more unlocks all three
        // skins in one Start.
        if (PlayerPrefsManager.GetTotalStars() >= 20)
        {
            PlayerPrefsManager.UnlockNewSkin(CatSkinController.SkinType.BLACK_CAT);
        }
        if (PlayerPrefsManager.GetTotalStars() >= 40)
        {
            PlayerPrefsManager.UnlockNewSkin(CatSkinController.SkinType.MAGIC_CAT);
        }
        if (PlayerPrefsManager.GetTotalStars() >= 80)
        {
            PlayerPrefsManager.UnlockNewSkin(CatSkinController.SkinType.BAT_CAT);
        }
        
    }

    /// <summary>
    /// Must be called before the first Update, which reads listSims and SettingCats. It numbers and
    /// renames sims, resets counters and timers, loads the cats, starts music, lays out the floor,
    /// sets world, level and next level from the scene name, clamps the medal thresholds to the sim
    /// count, and gathers cracks.
    /// </summary>
    public void InitScene()
    {
        //here all AI elements of level are initialization
        listSims = new List<SimController>();
        int i = 0;

        //list of Sims+ID
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("Sim"))
        {
            SimController sim = o.GetComponent<SimController>();
            sim.Stats.IDSim = i;
            // Adds "_" and the ID to the object name, so a sim named "Sim" becomes "Sim_0",
            // "Sim_1" and so on.
            o.transform.name = o.transform.name + "_" + sim.Stats.IDSim;
            listSims.Add(sim);
            i++;
        }
        ///init container
        numberInfected = 0; numberLostSims = 0;

        //timer var
        GameStats.UpdateTimer = GameStats.TimeLevel;
        GameStats.UpdateTimerOutNoCats = GameStats.TimeOutNoCats;
        GameStats.StartTimer = true;
        GameStats.HoursLeft = 0; GameStats.MinutesLeft = 0; GameStats.SecondsLeft = 0;
        // Fills the countdown display from the full level time before the first frame; with
        // TimeLevel 150 it shows 2 minutes 30 seconds.
        GameStats.ConvertTime();
        SetupInitLevel.TimeShowPanel = SetupInitLevel.DelayShowPanel;

        List<Transform> lCatsFloor = new List<Transform>();
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("Cat"))
        {
            lCatsFloor.Add(o.transform);
        }
        // Floor cats are gathered by the "Cat" tag and handed to InitCats, which keeps this list
        // as its floor list.
        SettingCats.InitCats(lCatsFloor);

        // sounds
        Sound_Manager = transform.GetComponent<SoundManager>();
        Sound_Manager.PlayMusic(SetupInitLevel.MusicLevel);


        GameStats.LevelCoins = 0;
        // These clamped values are replaced by the scene-name parse below, which does not clamp.
        SetupInitLevel.NumberWorld = Mathf.Clamp(SetupInitLevel.NumberWorld, 0, GameSettings.NumberWorlds);
        SetupInitLevel.NumberLevel = Mathf.Clamp(SetupInitLevel.NumberLevel, 0, GameSettings.NumberLevelPerWorld);

        SetupPrefabs.init();
        // Resizes and moves the green floor sprite to one of two fixed layouts picked by
        // VariousHeights, keeping its x and z.
        if (SetupPrefabs.GreenFloor != null)
        {
            Vector3 pos = SetupPrefabs.GreenFloor.position;
            tk2dSlicedSprite s=SetupPrefabs.GreenFloor.GetComponent<tk2dSlicedSprite>();
            Vector2 v = s.dimensions; 

            if (SetupInitLevel.VariousHeights)
            {
                v.y = 245;
                pos.y = 334;
            }
            else
            {
                v.y = 195;
                pos.y = -23.36f;
            }
            SetupPrefabs.GreenFloor.position = pos;
            s.dimensions = v;
        }
        ///load level_data
        string sceneName = Application.loadedLevelName;
        // A scene name with exactly three underscore-separated parts, such as "1_3_name", sets
        // world 1 and level 3; any other part count gives world 0, level 0. int.Parse throws when
        // either of the first two parts is not an integer.
        string[] parts = sceneName.Split('_');
        if (parts != null)
        {
            if (parts.Length == 3)
            {
                SetupInitLevel.NumberWorld=int.Parse(parts[0]);
                SetupInitLevel.NumberLevel = int.Parse(parts[1]);
            }
            else
            {
                SetupInitLevel.NumberWorld = 0;
                SetupInitLevel.NumberLevel = 0;
            }
        }
        else
        {
            SetupInitLevel.NumberWorld = 0;
            SetupInitLevel.NumberLevel = 0;
        }
        SetupInitLevel.NameNextLevel =  LevelList.GetNextLevel(SetupInitLevel.NumberWorld,SetupInitLevel.NumberLevel);
        ///load designer values
        SetupInitLevel.NumberBronzeInfected = Mathf.Clamp(SetupInitLevel.NumberBronzeInfected, 0, listSims.Count);
        SetupInitLevel.NumberSilverInfected = Mathf.Clamp(SetupInitLevel.NumberSilverInfected, 0, listSims.Count);
        SetupInitLevel.NumberGoldInfected = Mathf.Clamp(SetupInitLevel.NumberGoldInfected, 0, listSims.Count);
        setListCracks();
    }

    /// <summary>
    /// While not paused it runs the timers, which the ninja power-up suspends, and then the
    /// end-panel check. The P key is read outside that check so it can also unpause.
    /// </summary>
    void Update()
    {
        // Reads the pause flag of the static instance, not this object's, which matters only if
        // more than one GameManager exists.
        if (!Instance.pauseGame)
        {
            if (!PowerUpNinja.powerUpNinjaActived)
            {
                updateTimeLevel();
            }
            updateShowEndPanel();
        }

        //aux test purposes
        if (Input.GetKeyDown(KeyCode.P))
        {
            Instance.PauseGame = !Instance.PauseGame;
        }
    
        
    }
    /// <summary>
    /// Linear search for the nearest transform using x and y only, ignoring depth; on equal
    /// distances the earlier entry wins, and an empty list gives null.
    /// </summary>
    private Transform getNearCat(SimController currentSim, List<Transform> list)
    {
        Transform otherCat=null;
        if (list.Count > 1)
        {
            float minDistance = Vector2.Distance(new Vector2(list[0].position.x, list[0].position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
            otherCat = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                float otherDistance = Vector2.Distance(new Vector2(list[i].position.x, list[i].position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
                if (minDistance > otherDistance)
                {
                    otherCat =list[i];
                    minDistance = otherDistance;
                }
            }
        }
        else if(list.Count==1)
        {
            otherCat = list[0];
        }
        return otherCat;
    }

    /// <summary>
    /// Same nearest-by-x-and-y search as getNearCat, for sims, with null for an empty list.
    /// </summary>
    private SimController getNearSim(SimController currentSim, List<SimController> list)
    {
        SimController otherSim=null;
        if (list.Count > 1)
        {
            float minDistance = Vector2.Distance(new Vector2(list[0].transform.position.x, list[0].transform.position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
            otherSim = list[0];
            for (int i = 1; i < list.Count; i++)
            {
                float otherDistance = Vector2.Distance(new Vector2(list[i].transform.position.x, list[i].transform.position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
                if (minDistance > otherDistance)
                {
                    otherSim = list[i];
                    minDistance = otherDistance;
                }
            }
        }
        else if (list.Count == 1)
        {
            otherSim = list[0];
        }
        return otherSim;
    }

    /// <summary>
    /// Gathers every other sim that is in the scene, on the same floor, has the given infected
    /// flag, is in one of the listed FSM states and lies within the distance (inclusive) in x and
    /// y. It matches states by FSMSim.CurrentStateID, whereas GetSimByDirection uses
    /// Stats.CurrentState.
    /// </summary>
    public List<SimController> GetSimsInDistance(SimController currentSim, float distance, bool isInfected, List<SimController.State> lStatesFind) 
    {
        List<SimController> list = new List<SimController>();
        foreach (SimController sim in listSims)
        {
            if (sim.Stats.IDSim != currentSim.Stats.IDSim)
            {
                if (!sim.Stats.OutsideScenery)
                {
                    if (sim.Stats.Number_Floor == currentSim.Stats.Number_Floor)
                    {
                        if (isInfected == sim.Stats.Infected)
                        {
                            bool findState = false;
                            foreach (SimController.State state in lStatesFind)
                            {
                                if (sim.FSMSim.CurrentStateID == (int)state)
                                {
                                    findState = true;
                                    break;
                                }
                            }
                            if (findState)
                            {
                                float otherDistance = Vector2.Distance(new Vector2(sim.transform.position.x, sim.transform.position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
                                if (distance >= otherDistance)
                                {
                                    list.Add(sim);
                                }
                            }
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Finds the nearest floor cat on the sim's floor on the requested side within distanceSearch,
    /// and returns true with it in oCat. Null entries in the cat list are skipped.
    /// </summary>
    public bool GetCatByDirection(SimController currentSim, out Transform oCat, DirectionFindType direction, float distanceSearch)
    {
        oCat = null;
        bool findCat=false;
        List<Transform> listAux=new List<Transform>();
        foreach (Transform cat in SettingCats.ListCatsFloor)
        {
            if (cat != null)
            {
                CatController otherCat=cat.GetComponent<CatController>();
                if (currentSim.Stats.Number_Floor == otherCat.floor)
                {
                    bool selected = false;
                    switch (direction)
                    {
                        case DirectionFindType.LEFT:
                            {
                                // LEFT needs a strictly smaller x, while RIGHT below also takes a
                                // cat at the same x, so a cat level with the sim counts as on its
                                // right.
                                if (cat.position.x < currentSim.transform.position.x)
                                {
                                    selected = true;
                                }
                            } break;
                        case DirectionFindType.RIGHT:
                            {
                                if (cat.position.x >= currentSim.transform.position.x)
                                {
                                    selected = true;
                                }
                            } break;
                    }
                    if (selected)
                    {
                        float otherDistance = Vector2.Distance(new Vector2(cat.position.x, cat.position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
                        if (distanceSearch >= otherDistance)
                        {
                            listAux.Add(cat);
                        }
                    }
                }
            }
        }

        if (listAux.Count > 0)
        {
            oCat = getNearCat(currentSim, listAux);
            findCat = true;
        }
        return findCat;
    }

    /// <summary>
    /// Like GetSimsInDistance but limited to one side and returning only the nearest match. The
    /// flag test passes when either the infected flag or the infecting flag matches, not both.
    /// </summary>
    public bool GetSimByDirection(SimController currentSim, out SimController otherSim,  DirectionFindType direction, 
                                           bool isInfected, bool isInfecting, List<SimController.State> lStatesFind, float distanceSearch) 
    {
        otherSim = null;
        bool findSim = false;
        List<SimController> listAux = new List<SimController>();
        foreach (SimController sim in listSims)
        {
            if ((sim.Stats.IDSim != currentSim.Stats.IDSim) && 
                (!sim.Stats.OutsideScenery)&&
                 (sim.Stats.Number_Floor == currentSim.Stats.Number_Floor))
            {
                bool selected = false;
                switch (direction)
                {
                    case DirectionFindType.LEFT:
                        {
                            if (sim.transform.position.x < currentSim.transform.position.x)
                            {
                                selected = true;
                            }
                        } break;
                    case DirectionFindType.RIGHT:
                        {
                            if (sim.transform.position.x >= currentSim.transform.position.x)
                            {
                                selected = true;
                            }
                        } break;
                }
                if (selected)
                {
                    if ((isInfected == sim.Stats.Infected) || (isInfecting == sim.Stats.IsInfecting))
                    {
                        bool findState = false;
                        foreach (SimController.State state in lStatesFind)
                        {
                            if (sim.Stats.CurrentState == state)
                            {
                                findState = true;
                                break;
                            }
                        }
                        if (findState)
                        {
                            float otherDistance = Vector2.Distance(new Vector2(sim.transform.position.x, sim.transform.position.y), new Vector2(currentSim.transform.position.x, currentSim.transform.position.y));
                            if (distanceSearch >= otherDistance)
                            {
                                listAux.Add(sim);
                            }
                        }
                    }
                }
            }
        }
            if (listAux.Count > 0)
            {
                otherSim = getNearSim(currentSim, listAux);
                findSim = true;
            }
        return findSim;
    }

    /// <summary>
    /// Runs only until the level is won or ended. The no-cats timer starts when no cats are left
    /// and nobody is infected, is reset by any infection, and ends the level when it drops below
    /// zero. The main countdown ends it with the timeout panel.
    /// </summary>
    private void updateTimeLevel()
    {
        if (!GameStats.WinLevel && !GameStats.EndLevel)
        {
            if (SettingCats.CurrentTotalCat <= 0)
            {
                if (!GameStats.StartTimerOutNoCats)
                {
                    // The timer is armed only while the infected count is zero, so a level that
                    // already has infections never times out for lack of cats.
                    if (numberInfected == 0)
                    {
                        GameStats.StartTimerOutNoCats = true;
                        GameStats.UpdateTimerOutNoCats = GameStats.TimeOutNoCats;
                    }
                }
                if (numberInfected > 0)
                {
                    GameStats.StartTimerOutNoCats = false;
                    GameStats.UpdateTimerOutNoCats = GameStats.TimeOutNoCats;
                }

                if (GameStats.StartTimerOutNoCats)
                {
                    GameStats.UpdateTimerOutNoCats -= Time.deltaTime;
                    if (GameStats.UpdateTimerOutNoCats < 0.0f)
                    {
                        GameStats.StartTimerOutNoCats = false;
                        GameStats.UpdateTimerOutNoCats = 0.0f;
                        ShowEndPanel(TypePanel.TIMEOUT_NOCATS_PANEL, false);
                    }
                }
            }
            if (GameStats.StartTimer)
            {
                // Converting before subtracting makes the display lag one frame behind
                // UpdateTimer, and the final frame is never shown because the level ends there.
                GameStats.ConvertTime();
                GameStats.UpdateTimer -= Time.deltaTime;
                if (GameStats.UpdateTimer <= 0.0f)
                {
                    GameStats.StartTimer = false;
                    GameStats.UpdateTimer = 0.0f;
                    ShowEndPanel(TypePanel.TIMEOUT_PANEL, false);
                }
            }
        }
    }

    /// <summary>
    /// While a delayed panel is pending it only advances the delay; otherwise it looks for the two
    /// end conditions that use a delay. Example: with TimeShowPanel 0.8 and 60 frames per second,
    /// the panel opens on about the 48th frame.
    /// </summary>
    private void updateShowEndPanel()
    {
        if (SetupInitLevel.WaitingToShowPanel)
        {
            SetupInitLevel.TimeUpdateShowPanel += Time.deltaTime;
            if (SetupInitLevel.TimeUpdateShowPanel >= SetupInitLevel.TimeShowPanel)
            {
                SetupInitLevel.WaitingToShowPanel = false;
                enablePanel(SetupInitLevel.TPanelToShow);
             
            }
        }
        else
        {
            if (!GameStats.EndLevel)
            {
                // All cats dead with nobody infected loses the level. EndLevel blocks a second
                // request, but the no-sims-left check below has no such guard.
                if (SettingCats.CheckDeathCats() && (numberInfected<=0))
                {
                    ShowEndPanel(TypePanel.LOOSE_PANEL, true);
                }
            }
            // Sims left uninfected and not lost. With 10 sims, 3 lost and 7 infected it is zero,
            // so the level ends with NONE_PANEL and enablePanel picks win or lose from the bronze
            // threshold.
            int totalAlive = listSims.Count - numberLostSims - numberInfected;
            if (totalAlive <= 0)
            {
                ShowEndPanel(TypePanel.NONE_PANEL, true);
            }
        }
    }

    /// <summary>
    /// Records a win for the loaded scene if WinLevel is already set, hides the pause panel, and
    /// marks the level ended. It then shows the panel now or arms the delay that updateShowEndPanel
    /// counts down.
    /// </summary>
    public void ShowEndPanel(TypePanel tPanel, bool activeDelay)
    {
        if(GameStats.WinLevel)
        {
            PlayerPrefsManager.AddWinLevel(Application.loadedLevelName);
        }
        SetupPrefabs.PausePanel.SetActive(false);
        GameStats.EndLevel = true;
        if (activeDelay)
        {
            SetupInitLevel.WaitingToShowPanel = true;
            SetupInitLevel.TPanelToShow = tPanel;
            // Clearing the elapsed time here starts each delay from zero; otherwise a second
            // delayed request would count on from the old value.
            SetupInitLevel.TimeUpdateShowPanel = 0.0f;
        }
        else
        {
            enablePanel(tPanel);
        }
    }

    /// <summary>
    /// Music is paused on every call, but the panel, sounds, coins and stars are handled only on
    /// the first call of a level. Win or lose is decided again from the bronze threshold, not from
    /// the panel type asked for.
    /// </summary>
    private void enablePanel(TypePanel TPanel)
    {
        Sound_Manager.PauseMusic();
        if (!SetupInitLevel.EnablePanel)
        {
            SetupInitLevel.EnablePanel = true;
            int stars = GameSettings.NoneStars;
            int infected= Instance.NumberInfected;
            if (infected < SetupInitLevel.NumberBronzeInfected)
            {
                GameStats.WinLevel = false;
            }
            else
            {
                GameStats.WinLevel = true;
            }

            // Gold needs the gold count and a cat use within the limit, otherwise silver. When
            // silver and gold thresholds are equal the same rule holds at silver, and when bronze
            // equals silver a bronze-level result earns silver. Example: bronze 3, silver 5, gold
            // 7 and 5 infected give silver stars.
            if (GameStats.WinLevel)
            {
                Sound_Manager.PlaySoundEffect(WinLevelSound);
                SetupPrefabs.WinPanel.panel.SetActive(true);
                SetupPrefabs.WinPanel.SetWinPanel();
 
                if (infected >= SetupInitLevel.NumberGoldInfected)
                {
                    if (SettingCats.IsUsedMinCats())
                    {
                        stars = GameSettings.GoldStars;
                        SetupPrefabs.WinPanel.goldeStars.SetActive(true);
                        SetupPrefabs.WinPanel.silverStars.SetActive(false);
                        SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                    }
                    else
                    {
                        stars = GameSettings.SilverStars;
                        SetupPrefabs.WinPanel.goldeStars.SetActive(false);
                        SetupPrefabs.WinPanel.silverStars.SetActive(true);
                        SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                    }
                }
                else if (infected >= SetupInitLevel.NumberSilverInfected)
                {
                    if (SetupInitLevel.NumberSilverInfected == SetupInitLevel.NumberGoldInfected)
                    {
                        if (SettingCats.IsUsedMinCats())
                        {
                            stars = GameSettings.GoldStars;
                            SetupPrefabs.WinPanel.goldeStars.SetActive(true);
                            SetupPrefabs.WinPanel.silverStars.SetActive(false);
                            SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                        }
                        else
                        {
                            stars = GameSettings.SilverStars;
                            SetupPrefabs.WinPanel.goldeStars.SetActive(false);
                            SetupPrefabs.WinPanel.silverStars.SetActive(true);
                            SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                        }
                    }
                    else
                    { 
                        stars = GameSettings.SilverStars;
                        SetupPrefabs.WinPanel.goldeStars.SetActive(false);
                        SetupPrefabs.WinPanel.silverStars.SetActive(true);
                        SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                    }
                }
                else if (infected >= SetupInitLevel.NumberBronzeInfected)
                {
                    if (SetupInitLevel.NumberBronzeInfected == SetupInitLevel.NumberSilverInfected)
                    {
                        stars = GameSettings.SilverStars;
                        SetupPrefabs.WinPanel.silverStars.SetActive(true);
                        SetupPrefabs.WinPanel.bronzeStars.SetActive(false);
                    }
                    else
                    {
                        stars = GameSettings.BronzeStars;
                        SetupPrefabs.WinPanel.silverStars.SetActive(false);
                        SetupPrefabs.WinPanel.bronzeStars.SetActive(true);
                    }
                    SetupPrefabs.WinPanel.goldeStars.SetActive(false);

                }
                // Coins and stars are saved only on a win, using the world and level parsed from
                // the scene name.
                PlayerPrefsManager.AddCoins(GameStats.LevelCoins);
                PlayerPrefsManager.AddStars(SetupInitLevel.NumberWorld, SetupInitLevel.NumberLevel, stars);

            }
            else
            {
                SetupPrefabs.LosePanel.panel.SetActive(true);
                Sound_Manager.PlaySoundEffect(LoseLevelSound);
                // The two timeout kinds both switch the lose panel to its timeout variant; every
                // other panel type shows the default lose panel.
                switch (TPanel)
                {
                    case TypePanel.TIMEOUT_PANEL:
                        {
                           SetupPrefabs.LosePanel.SetTimeOutPanel();
                        }break;
                    case TypePanel.TIMEOUT_NOCATS_PANEL:
                        {
                            SetupPrefabs.LosePanel.SetTimeOutPanel();
                        }break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the crack list from objects tagged "Crack", leaving out trapdoor cracks; each
    /// tagged object needs a Crack component.
    /// </summary>
    private void setListCracks()
    {
        listCracks=new List<Crack>();
        foreach(GameObject o in GameObject.FindGameObjectsWithTag("Crack"))
        {
            Crack crack=o.transform.GetComponent<Crack>();
            if (crack.TypeCrack != Crack.TCrack.TRAPDOOR_CRACK)
            {
                listCracks.Add(crack);
            }
        }
    }
}
