/*
 * Maps a world and level index to the scene name of the level that follows, using one 21-entry
 * list per world. GetNextLevel returns an empty string when there is no next level.
 */
using UnityEngine;

public class LevelList {

	public static string[] ListPreapocalyse = new string[] 
	{
		"0_0_level"
		,"0_1_level"
		,"0_2_level"
		,"0_3_level"
		,"0_4_level"
		,"0_5_level"
		,"0_6_level"
		,"0_7_level"
		,"0_8_level"
		,"0_9_level"
		,"0_10_level"
		,"0_11_level"
		,"0_12_level"
		,"0_13_level"
		,"0_14_level"
		,"0_15_level"
		,"0_16_level"
		,"0_17_level"
		,"0_18_level"
		,"0_19_level"
		,"0_20_level"
	};
	public static string[] ListApocalyse = new string[] 
	{
		"1_0_level"
		,"1_1_level"
		,"1_2_level"
		,"1_3_level"
		,"1_4_level"
		,"1_5_level"
		,"1_6_level"
		,"1_7_level"
		,"1_8_level"
		,"1_9_level"
		,"1_10_level"
		,"1_11_level"
		,"1_12_level"
		,"1_13_level"
		,"1_14_level"
		,"1_15_level"
		,"1_16_level"
		,"1_17_level"
		,"1_18_level"
		,"1_19_level"
		,"1_20_level"
	};
	public static string[] ListPostapocalyse = new string[] 
	{
		"2_0_level"
		,"2_1_level"
		,"2_2_level"
		,"2_3_level"
		,"2_4_level"
		,"2_5_level"
		,"2_6_level"
		,"2_7_level"
		,"2_8_level"
		,"2_9_level"
		,"2_10_level"
		,"2_11_level"
		,"2_12_level"
		,"2_13_level"
		,"2_14_level"
		,"2_15_level"
		,"2_16_level"
		,"2_17_level"
		,"2_18_level"
		,"2_19_level"
		,"2_20_level"
	};

	public static string GetNextLevel(int cWorld, int cLevel)
	{
		string nextLevel = "";
		
		int World = cWorld;
		int Level = cLevel;
		
		// Out-of-range input, or the final level of the final world (2, 20), yields "" and no list
		// is read.
		if (World < GameSettings.NumberWorlds && Level < GameSettings.NumberLevelPerWorld)
		{
			if ( !(Level == GameSettings.NumberLevelPerWorld-1 && World == GameSettings.NumberWorlds-1) ) // close level when is last world and last level
			{
				// The last level of a world rolls over: (0, 20) becomes world 1, level 0, giving
				// "1_0_level", while (0, 5) just gives "0_6_level".
				if (Level == GameSettings.NumberLevelPerWorld-1)
				{
					World++;
					Level = 0;
				} else {
					Level++;
				}
			
				// The three cases match NumberWorlds = 3, and each list holds exactly
				// NumberLevelPerWorld = 21 names, so changing either setting needs matching lists
				// here.
				switch(World)
				{	
					case 0:		nextLevel = ListPreapocalyse[Level];	break;
					case 1:		nextLevel = ListApocalyse[Level];		break;
					case 2:		nextLevel = ListPostapocalyse[Level];	break;
				}
			}
		}
		
		return nextLevel;
	}
}
