/*
 * Wraps Unity PlayerPrefs with typed reads and writes for saved progress: per-level star records,
 * coin and star totals, sound and music mute flags, skins, try and win counters, and social and
 * dialog flags. Several readers create a missing key with a default before reading. The star total
 * is raised through AddStars, which records only improvements. Level records are strings of the
 * form "LevelStats_world_level_stars", parsed back by splitting on underscores.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerPrefsManager
{
	
	#region Nested classes
	
	public enum TypePrefs
	{
		CURRENTWORLD_PREF,
		LASTSELECTEDWORLD_PREF,
		CURRENTLEVEL_PREF,
		TOTALCOIN_PREF,
		TOTALSTARS_PREF,
		SOUNDEFFECT_PREF,
		MUSIC_PREF
	}
	
	public enum TypeAction
	{
		NONE_ACTION,
		LOAD_ACTION,
		SAVE_ACTION,
		CLEAN_ACTION,
		ADD_ACTION,
	}
	
	/// <summary>
	/// One parsed level record; Stars is -1 when GetLevel finds no saved record.
	/// </summary>
	public class LevelStat
	{
		public int WorldLevel;
		public int NumberLevel;
		public int	Stars;
	}
	
	#endregion
	
	#region Configuration
	
	/// <summary>
	/// Writes a zero-star record for all 63 levels (3 worlds x 21), overwriting earlier progress;
	/// the star and coin totals are not touched.
	/// </summary>
	public static void ResetLevels() 
	{
		for(int i=0;i<GameSettings.NumberWorlds;i++)
		{
			for(int j=0;j<GameSettings.NumberLevelPerWorld;j++)
			{
				string keyName   = GameSettings.NamePrefLevelStats + i + "_" + j;
				string Value = keyName + "_" + 0;
				PlayerPrefs.SetString(keyName, Value);
				PlayerPrefs.Save();
			}
		}
	}
	
	
	public static bool GetIsSoundEffectMute()
	{
		string keyName = GameSettings.NamePrefSoundEffect;
		// A missing key is created as 0 and read as not muted; any stored nonzero value counts as
		// muted.
		bool isMute = false;
		if (!PlayerPrefs.HasKey(keyName))
		{
			PlayerPrefs.SetInt(keyName,0);
			PlayerPrefs.Save();
			return false;
		}
		int value = PlayerPrefs.GetInt(keyName);
		if (value == 0)  
		{
			isMute = false;
		}
		else 
		{
			isMute = true;
		}
	
		return isMute;
	}
	
	/// <summary>
	/// Stores 1 for muted and 0 for unmuted, the encoding GetIsSoundEffectMute reads back.
	/// </summary>
	public static void SetSoundEffect(bool isMute)
	{
		string keyName = GameSettings.NamePrefSoundEffect;
		if (isMute)
		{
			PlayerPrefs.SetInt(keyName,1);
			PlayerPrefs.Save();
		}
		else 
		{
			PlayerPrefs.SetInt(keyName,0);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Same scheme as the sound-effect flag, under the music key.
	/// </summary>
	public static bool GetIsMusicMute()
	{
		string keyName = GameSettings.NamePrefMusic;
		bool isMute = false;
		if (!PlayerPrefs.HasKey(keyName))
		{
			PlayerPrefs.SetInt(keyName,0);
			PlayerPrefs.Save();
			return false;
		}
		int value = PlayerPrefs.GetInt(keyName);
		if (value == 0)  
		{
			isMute = false;
		}
		else 
		{
			isMute = true;
		}
		return isMute;
	}
	
	public static void SetMusic(bool isMute)
	{
		string keyName = GameSettings.NamePrefMusic;
		if (isMute)
		{
			PlayerPrefs.SetInt(keyName,1);
			PlayerPrefs.Save();
		}
		else 
		{
			PlayerPrefs.SetInt(keyName,0);
			PlayerPrefs.Save();
		}
	}
	
	
	
	/// <summary>
	/// Overwrites the record unconditionally; keeping only the best score is done in AddStars.
	/// Example: (1, 4, 2) stores "LevelStats_1_4_2" under "LevelStats_1_4".
	/// </summary>
	public static void SetLevel(int indexWorld, int indexLevel, int stars)
	{
		string keyName = GameSettings.NamePrefLevelStats + indexWorld + "_" + indexLevel;
		string Value = keyName + "_" + stars;
		PlayerPrefs.SetString(keyName, Value);
		PlayerPrefs.Save();
	}
	
	public static LevelStat GetLevel(int indexWorld, int indexLevel)
	{
		LevelStat levelStat = new LevelStat();
		
		string keyName = GameSettings.NamePrefLevelStats + indexWorld + "_" + indexLevel;

		string value = PlayerPrefs.GetString(keyName);
		// With no record, a default string is saved and Stars = -1 is returned, so callers can
		// tell "never recorded" from zero stars.
		if (!PlayerPrefs.HasKey(keyName))
		{
			value = keyName + "_" + 0 + "_" + 0;
			levelStat.WorldLevel = indexWorld;
			levelStat.NumberLevel = indexLevel;
            levelStat.Stars = -1;
			
			PlayerPrefs.SetString(keyName, value);
			PlayerPrefs.Save();

			return levelStat;
		}
		
		value = PlayerPrefs.GetString(keyName);
		
		// "LevelStats_1_4_2" splits into ["LevelStats", "1", "4", "2"], so indexes 1, 2 and 3 hold
		// world, level and stars.
		string[] temp = value.Split('_');
		if (temp != null)
		{
			if (temp.Length >= 3)
			{
				levelStat.WorldLevel = int.Parse(temp[1]);
				levelStat.NumberLevel = int.Parse(temp[2]);
				levelStat.Stars = int.Parse(temp[3]);
			}
			else {}
		}
		
		return levelStat;
	}
	
	/// <summary>
	/// Returns records in world-then-level order and skips levels with no saved key, so the list
	/// can hold fewer than 63 entries.
	/// </summary>
	public static List<LevelStat> GetList()
	{	

		List<LevelStat> listStats = new List<LevelStat>();
		
		for(int i=0;i<GameSettings.NumberWorlds;i++)
		{
			for(int j=0;j<GameSettings.NumberLevelPerWorld;j++)
			{
				string keyName = GameSettings.NamePrefLevelStats + i + "_"  + j;
				if (PlayerPrefs.HasKey(keyName))
				{
					string value = PlayerPrefs.GetString(keyName);
					
					string[] temp = value.Split('_');
					if (temp != null)
					{
						if (temp.Length >= 3)
						{
							LevelStat levelStat = new LevelStat();
							levelStat.WorldLevel = int.Parse(temp[1]);
							levelStat.NumberLevel = int.Parse(temp[2]);
							levelStat.Stars = int.Parse(temp[3]);
							listStats.Add(levelStat);
						}
						else {}
					}
				}
			}
		}
		
		return listStats;
	}
	
	public static int SetPlayerPrefs(TypeAction action, TypePrefs pref)
	{
		return SetPlayerPrefs(action,pref,0);
	}
	
	/// <summary>
	/// Maps pref to its key, creates that key as 0 when it is missing, then applies the action.
	/// LOAD returns the stored value, SAVE stores and returns _returnPref, and CLEAN stores and
	/// returns 0. ADD stores the sum but returns 0. NONE_ACTION only ensures the key exists.
	/// </summary>
	public static int SetPlayerPrefs(TypeAction action, TypePrefs pref, int _returnPref)
	{
		int _return = 0;
		
		bool keyValid = false;
		string keyName = "";
		
		switch(pref)
		{
		case TypePrefs.CURRENTWORLD_PREF:		keyName = GameSettings.NamePrefCurrentWorld;break;
		case TypePrefs.LASTSELECTEDWORLD_PREF:	keyName = GameSettings.NamePrefLastWorldSelect;break;
		case TypePrefs.CURRENTLEVEL_PREF:		keyName = GameSettings.NamePrefCurrentLevel;	break;
		case TypePrefs.TOTALCOIN_PREF:			keyName = GameSettings.NamePrefTotalCoins;	break;
		case TypePrefs.TOTALSTARS_PREF:			keyName = GameSettings.NamePrefTotalStars;	break;
		}
		
		if (!PlayerPrefs.HasKey(keyName))
		{
			PlayerPrefs.SetInt(keyName,_return);
			PlayerPrefs.Save();
			keyValid = true;
		}
		else 
		{
			keyValid = true;
		}
		
		if (keyValid)
		{
			switch(action)
			{
			case TypeAction.LOAD_ACTION:
					_return = PlayerPrefs.GetInt(keyName);
				break;
			case TypeAction.SAVE_ACTION:
					_return = _returnPref;
					PlayerPrefs.SetInt(keyName,_return);
					PlayerPrefs.Save();
				break;
			case TypeAction.ADD_ACTION:			
					int value = PlayerPrefs.GetInt(keyName);	
					PlayerPrefs.SetInt(keyName,(value+ _returnPref));
					PlayerPrefs.Save();
				break;
			case TypeAction.CLEAN_ACTION: 	
					_return = 0;
					PlayerPrefs.SetInt(keyName,_return);
					PlayerPrefs.Save();	
				break;
			}
		}
			
		return _return;
	}

	public static void AddCoins(int numberCoins)
	{
		// The sign is dropped, so AddCoins(-5) still adds 5; SubtractTotalCoins is the method that
		// lowers the total.
		SetPlayerPrefs(TypeAction.ADD_ACTION, TypePrefs.TOTALCOIN_PREF, Mathf.Abs(numberCoins));
	}
	
	public static void AddStars(int indexWorld, int indexLevel, int numberStars)
	{
		LevelStat levelStat = GetLevel(indexWorld,indexLevel);
		if (levelStat != null)
		{
			// An unrecorded level (-1) counts as 0 stars. Example: stored 1 with new 3 saves 3 and
			// adds 2 to the total, while stored 3 with new 2 changes nothing.
			int oldStars = Mathf.Max(levelStat.Stars, 0);
			int newStars = Mathf.Abs(numberStars);
			
			// where newstart is more than oldstart
			if (newStars > oldStars)
			{
				SetLevel(indexWorld,indexLevel,newStars);
				int numberStarsGain = newStars - oldStars;
				SetPlayerPrefs(TypeAction.ADD_ACTION, TypePrefs.TOTALSTARS_PREF, numberStarsGain);
			}
		}
	}
	
	public static int GetTotalStars() { return PlayerPrefs.GetInt(GameSettings.NamePrefTotalStars); }
		
	/// <summary>
	/// Subtract coins
	/// </summary>
	/// <param name="coins">coins</param>
	public static void SubtractTotalCoins(int coins)
	{
		int current = PlayerPrefs.GetInt(GameSettings.NamePrefTotalCoins);
		// There is no lower bound: 3 coins minus 5 stores -2.
		PlayerPrefs.SetInt(GameSettings.NamePrefTotalCoins,current - coins);
		int val = PlayerPrefs.GetInt(GameSettings.NamePrefTotalCoins);
	}
		
	public static int GetTotalCoins() { return PlayerPrefs.GetInt(GameSettings.NamePrefTotalCoins); }
	
	public static void UnlockNewSkin(CatSkinController.SkinType skinType)
	{
		// The key uses the enum member's name, and an unset key reads as 0, i.e. locked.
		PlayerPrefs.SetInt("enableSkin_"+skinType, 1);
	}
	
	public static int IsSkinUnlock(CatSkinController.SkinType skinType)
	{
		return PlayerPrefs.GetInt("enableSkin_"+skinType);
	}
	
	public static void ActiveSkin(string catId , CatSkinController.SkinType skinType)
	{
		// The skin is stored as the enum's integer value for each cat id; GetSkinActive returns 0
		// for a cat with no saved choice.
		PlayerPrefs.SetInt("activeSkin_" + catId, (int) skinType);
	}
	
	public static int GetSkinActive(string catI)
	{
		return PlayerPrefs.GetInt("activeSkin_" + catI);
	}
	
	public static void ResetTries()
	{
		PlayerPrefs.SetInt("tries", 0);
	}
	
	public static void  AddTry()
	{
		int val = PlayerPrefs.GetInt("tries");
		val = val + 1;
		PlayerPrefs.SetInt("tries", val);
	}
	
	public static int GetTries()
	{
		return PlayerPrefs.GetInt("tries");
	}
	
	public static void AddWinLevel()
	{
		// The key is the current scene name itself, so level-won flags share one PlayerPrefs
		// namespace with every other key.
		PlayerPrefs.SetInt(Application.loadedLevelName, 1);		
	}	
	public static void AddWinLevel(string levelName)		
	{
		PlayerPrefs.SetInt(levelName, 1);		
	}
	
	/// <summary>
	/// Any positive value counts as won; a missing key reads as 0, meaning not won.
	/// </summary>
	public static bool IsLevelWon(string loadLevelName)
	{
		int isWhin = PlayerPrefs.GetInt(loadLevelName);
		if ( isWhin > 0 ) return true;
		else return false;
	}
	
	/* Temporada navideña */
	public static void InitializeSeasonWins()
	{
		PlayerPrefs.SetInt("seasonWins", 0);		
	}
		
	public static int GetSeasonWins()
	{
		return PlayerPrefs.GetInt("seasonWins");
	}
	
	/// <summary>
	/// Reads, increments and writes back, starting from 0 when the key has never been set.
	/// </summary>
	public static void  AddSeasonWin()
	{
		int val = PlayerPrefs.GetInt("seasonWins");
		val = val + 1;
		PlayerPrefs.SetInt("seasonWins", val);
	}
	
	public static void InitializeSeasonTries()
	{
		PlayerPrefs.SetInt("seasonTries", 0);
	}
	
	public static int GetSeasonTries()
	{
		return PlayerPrefs.GetInt("seasonTries");
	}
	
	public static void  AddSeasonTry()
	{
		int val = PlayerPrefs.GetInt("seasonTries");
		val = val + 1;
		PlayerPrefs.SetInt("seasonTries", val);
	}
	
	/// <summary>
	/// Each level name gets its own counter key.
	/// </summary>
	public static void AddTutorialTry(string level)
	{
		int val = PlayerPrefs.GetInt("tutorialTry_"+level);
		val = val + 1;
		PlayerPrefs.SetInt("tutorialTry_"+level, val);
	}
	
	public static int GetTutorialTries(string level)
	{
		return PlayerPrefs.GetInt("tutorialTry_"+level);
	}
	
	public static void InitializeTutorialTries(string level)
	{
		PlayerPrefs.SetInt("tutorialTry_"+level, 0);
	}
	
	/* Social Network Facebook*/
	
	public static bool IsLoggedFB()
	{
		// "loggedFB" and "FBCoinsGave" are plain 0/1 flags; any positive value reads as true.
		int logged = PlayerPrefs.GetInt("loggedFB");
		if ( logged > 0 ) return true;
		else return false;
	}
	
	public static void LoginFB()
	{
		PlayerPrefs.SetInt("loggedFB", 1);		
	}	
	
	public static void LogoutFB()		
	{
		PlayerPrefs.SetInt("loggedFB", 0);		
	}
	
	public static void FBCoinsGave()		
	{
		PlayerPrefs.SetInt("FBCoinsGave", 1);		
	}
	
	public static bool IsFBCoinsGave()
	{
		int logged = PlayerPrefs.GetInt("FBCoinsGave");
		if ( logged > 0 ) return true;
		else return false;
	}
		
	/*DIALOGS*/
	
	public static void CBSeasonFirstTimeMenu()		
	{
		PlayerPrefs.SetInt("CBStartSeason", 0);		
	}
	
	public static void CBSeasonNoFirstTimeMenu()		
	{
		PlayerPrefs.SetInt("CBStartSeason", 1);		
	}
	
	/// <summary>
	/// The flag is inverted: 0 or a missing key means first time, and the 1 written by
	/// CBSeasonNoFirstTimeMenu makes this return false.
	/// </summary>
	public static bool CBIsSeasonFirstTimeMenu()
	{
		int startSeason = PlayerPrefs.GetInt("CBStartSeason");
		if ( startSeason > 0 ) return false;
		else return true;
	}
	#endregion
	
}
