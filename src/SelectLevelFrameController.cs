/*
 * Drives the world-select carousel and the level grid it opens. Frames shift left or right through
 * PlayAnimation, with a 0.25 second lockout between changes. After each shift the frame in the
 * middle screen slot decides whether the select collider is enabled. Selecting a world plays the
 * levelSelection animation, sets each level button's lock state and star medal from saved
 * progress, hides their stars, and replays them after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLevelFrameController : MonoBehaviour 
{
	public GameObject buttonsGroup;
	
	public FrameController[] frames;
	public ButtonLevel[] levelButtons;
	
	/// <summary>
	/// CheckCurrentLevelLock and OnSelectWorld take the selected world from the frame whose
	/// positionScreen equals this value.
	/// </summary>
	public int IndexScreenPosMiddle = 3;
	
	public int LastWorldSelected = 0;
	
	public bool canChangeWorld = true;
	
	public BoxCollider selectWorldCollider;
		
    private bool firstTime = true;

    void Awake()
    {
    }
	
	// Use this for initialization
	void Start () 
	{
		firstTime = true;
		
		LastWorldSelected = PlayerPrefsManager.SetPlayerPrefs( PlayerPrefsManager.TypeAction.LOAD_ACTION,
                                                               PlayerPrefsManager.TypePrefs.LASTSELECTEDWORLD_PREF );
		
		GameSettings.SetSoundEffecttk2d();
	}
	
	void Update() 
	{
		// Runs once on the first frame so the carousel shifts and the collider state is set before
		// any input.
		if( firstTime ) 
		{
			OnClickRight();
			firstTime = false;
		}
	}
	
	void OnClickRight()
	{
        if( canChangeWorld ) 
        {
            StartCoroutine( TimerDelayChangeWorld() );
		
    		// Frames only shift right while the first frame's positionScreen is below 3, so the
    		// carousel stops at its end.
    		if( frames[ 0 ].positionScreen < 3 ) 
    		{
    			for( int i = 0 ; i < frames.Length ; i++ ) 
    			{
    				frames[ i ].PlayAnimation( true );
    			}
    		}
        }
        
        // Runs even when a change was blocked by the lockout.
        CheckCurrentLevelLock();
	}
	
	void OnClickLeft()
	{
	    if( canChangeWorld ) 
        {
            StartCoroutine( TimerDelayChangeWorld() );
    		
    	
    		if( frames[ frames.Length - 1 ].positionScreen > 3 ) 
    		{
    			for( int i = 0 ; i < frames.Length ; i++ ) 
    			{
    				frames[ i ].PlayAnimation( false );
    			}
    		}
        }
        
        CheckCurrentLevelLock();
	}
	
	void CheckCurrentLevelLock()
	{
	    int world = 0;
        for( int index = 0 ; index < frames.Length ; index++ ) 
        {
            if( frames[ index ].positionScreen == IndexScreenPosMiddle ) 
            {
                world = frames[ index ].IndexWorld;
                break;
            }
        }
        
        // The found IndexWorld is used as an index into frames; if no frame sits in the middle
        // slot, world stays 0 and frame 0's lock decides.
        selectWorldCollider.enabled = ( ! frames[ world ].isLock );
	}
	
	void OnSelectWorld()
	{
	    int world = 0;
        for( int index = 0 ; index < frames.Length ; index++ ) 
        {
            if( frames[ index ].positionScreen == IndexScreenPosMiddle ) 
            {
                world = frames[ index ].IndexWorld;
                break;
            }
        }
        
        // Worlds at or above GameSettings.NumberWorlds do not open the level grid.
        if( world < GameSettings.NumberWorlds ) 
        {
		    buttonsGroup.animation.Play( "levelSelection" );
		    
		    bool passWorld = false;
		    // Winning level 13 of the world unlocks every button.
		    if( PlayerPrefsManager.IsLevelWon( world.ToString() + "_13_level" ) ) 
                passWorld = true;
		    
		    // Once set, every later button is locked. For example, with levels 0 and 1 won and 2
		    // not, buttons 0 to 2 unlock and 3 onward lock. Indices above 13 never set it.
		    bool unlock = false;
		    for( int i = 0 ; i < levelButtons.Length ; i ++ ) 
		    {
		        if( ! passWorld ) // Not pass the world !!!
                {
                    if( unlock ) 
                    {
                        levelButtons[ i ].LockButton();
                    }
                    else 
                    {
                        levelButtons[ i ].UnlockButton();
                        
                        if( i <= 13 && ! PlayerPrefsManager.IsLevelWon( world.ToString() + "_" + i.ToString() + "_level" ) ) 
                            unlock = true;
                    }
                }
                else 
                {
                    levelButtons[ i ].UnlockButton();
                }
                
                levelButtons[ i ].IndexSelectWorld = world;
		    
                PlayerPrefsManager.LevelStat level = PlayerPrefsManager.GetLevel( world, i );
                
                Debug.Log(" AUXL " + level.Stars );
                // Star counts 1 to 3 show exactly one medal; any value outside 0 to 3 leaves the
                // medals as they were.
                switch( level.Stars )
                {
                    case 0:
                        levelButtons[ i ].bronceStar.SetActive( false );
                        levelButtons[ i ].silverStars.SetActive( false );
                        levelButtons[ i ].goldStars.SetActive( false );
                        break;
                    case 1:
                        levelButtons[ i ].bronceStar.SetActive( true );
                        levelButtons[ i ].silverStars.SetActive( false );
                        levelButtons[ i ].goldStars.SetActive( false );
                        break;
                    case 2:
                        levelButtons[ i ].bronceStar.SetActive( false );
                        levelButtons[ i ].silverStars.SetActive( true );
                        levelButtons[ i ].goldStars.SetActive( false );
                        break;
                    case 3:
                        levelButtons[ i ].bronceStar.SetActive( false );
                        levelButtons[ i ].silverStars.SetActive( false );
                        levelButtons[ i ].goldStars.SetActive( true );
                        break;
                }
    
                // Stars stay hidden until TimerPlayAnimationLevelSelection plays starsLevel on
                // every button.
                levelButtons[ i ].levelStars.animation.Play( "starsLevelHidden" );
            }
            
            
            StartCoroutine( TimerPlayAnimationLevelSelection() );
        }
	}
	
	void OnBackWorldSelection()
	{
		buttonsGroup.animation.Play( "worldSelection" );
	}
	
	
	IEnumerator TimerDelayChangeWorld() 
    {
        canChangeWorld = false;
        
        yield return new WaitForSeconds( 0.25f );
        
        canChangeWorld = true;
    }
    
    IEnumerator TimerPlayAnimationLevelSelection() 
    {
        // Waits for the current time of the worldSelection clip plus 0.45 seconds before revealing
        // the stars.
        yield return new WaitForSeconds( buttonsGroup.animation[ "worldSelection" ].time + 0.45f );
        
        for( int i = 0 ; i < levelButtons.Length ; i ++ )
        {
            Debug.Log(" STAR ANIMATION");
            levelButtons[ i ].levelStars.animation.Play( "starsLevel" );
        }
    }
}
