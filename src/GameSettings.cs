/*
 * Holds global, mutable game configuration as static fields that any code can read and write, plus
 * the PlayerPrefs key names and star-rank constants that PlayerPrefsManager uses. Sound-effect
 * muting is kept in three places: this flag, a saved preference and the tk2d audio manager.
 * SwitchSoundEffect updates all three together.
 */
using UnityEngine;

public static class GameSettings 
{

    public enum Language
    {
        SPANISH,
        ENGLISH,
        JAPANESE,
        CHINESE,
        KOREAN
    } 

    public enum DeviceType 
    {
        TACTILE_DEVICE,
        DESKTOP_DEVICE
    }
    public enum ConnectionType
    {
        NO_CONNECTION,
        DSL_LAN_CONNECTION
    }
	
	public static void SwitchSoundEffect()
	{
		// The flag is flipped first so that both the saved value (1 muted, 0 not) and the tk2d
		// mute read the new state.
		isMuteSoundEffects = !isMuteSoundEffects;
		PlayerPrefsManager.SetSoundEffect(isMuteSoundEffects);
		SetSoundEffecttk2d();
	}
	
	public static void SetSoundEffecttk2d()
	{
		tk2dUIAudioManager.Instance.muteAudio = isMuteSoundEffects;
	}

    public static Language GameLanguage = GameSettings.Language.SPANISH;
    public static DeviceType GameDeviceType = GameSettings.DeviceType.DESKTOP_DEVICE;
    public static ConnectionType GameConnectionType = GameSettings.ConnectionType.NO_CONNECTION;

    public static bool MuteMusic = false;
	public static bool isMuteSoundEffects = false;
	
    public static float VolumenMusic = 0.3f;
    public static float VolumenSoundEffect = 1f;
	public static bool DEBUG_MODE = false;

    public static bool Pause = false;

    public static int NumberWorlds = 3;
	public static int NumberLevelPerWorld = 21;
	
	/*  PLAYER PREFS */
	
	public static string NamePrefCurrentWorld 			= "CurrentWorld";
	public static string NamePrefLastWorldSelect 		= "LastWorldSelect";
	public static string NamePrefCurrentLevel			= "CurrentLevel";
	public static string	NamePrefTotalCoins				= "TotalCoins";
	public static string	NamePrefTotalStars				= "TotalStars";
	/// <summary>
	/// This is a prefix only; the full key appends world and level, e.g. "LevelStats_1_4".
	/// </summary>
	public static string	NamePrefLevelStats				= "LevelStats_";
	public static string	NamePrefSoundEffect				= "SoundEffect";
	public static string	NamePrefMusic						= "Music";
	
	public static int	NoneStars							= 0;
	public static int	BronzeStars							= 1;
	public static int	SilverStars							= 2;
	public static int	GoldStars							= 3;
}
