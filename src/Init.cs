/*
 * Picks the tk2d asset resolution from the screen size on Awake. It then resets every loaded
 * sprite collection and font that has platform data and force-builds the objects that use those
 * collections. Finally it applies the mute flag to tk2d audio.
 */
using UnityEngine;

public class Init : MonoBehaviour {
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() 
	{
		bool platformChanged = false;
		float value = Mathf.Max (Screen.width, Screen.height);
		
		// The larger screen side decides: 1920x1080 gives "2x" and 960x640 gives "1x".
		if (1024 <= value) {	tk2dSystem.CurrentPlatform = "2x";	platformChanged = true;	} 
		else		{	tk2dSystem.CurrentPlatform = "1x";						}

		PlatformChanged();
		
		//Init Audio sources
		GameSettings.SetSoundEffecttk2d();
	}

	public static void PlatformChanged()
	{
		var spriteCollections = new System.Collections.Generic.List<tk2dSpriteCollectionData>();

		var collectionData = Resources.FindObjectsOfTypeAll(typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData[];
		foreach (var collection in collectionData) 
		{
			if (collection.hasPlatformData) 
			{
				collection.ResetPlatformData();
				spriteCollections.Add( collection );
			}
		}

		// Need to sweep the fonts to reset and clear any tk2dFontData objects
		// that have links to sprite collections which are resetting
		var fontDatas = Resources.FindObjectsOfTypeAll(typeof(tk2dFontData)) as tk2dFontData[];
		foreach (var fontData in fontDatas) 
		{
			if (fontData.hasPlatformData) 
			{
				fontData.ResetPlatformData();
			}
		}

		// Fonts are reset before this exit, so they are reset even when no sprite collection was.
		if (spriteCollections.Count == 0)
			return;

		// Scans all loaded types for the force-build interface; an assembly whose types can't be
		// listed throws and is skipped by the empty catch.
		foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies()) 
		{
			try 
			{
				var types = assembly.GetTypes();
				foreach (var type in types) 
				{
					if (type.GetInterface("tk2dRuntime.ISpriteCollectionForceBuild") != null) 
					{
						var objectsOfType = Resources.FindObjectsOfTypeAll(type);
						foreach (var spriteCollection in spriteCollections) 
						{
							foreach (var _obj in objectsOfType) 
							{
								var obj = _obj as tk2dRuntime.ISpriteCollectionForceBuild;
								if (obj.UsesSpriteCollection(spriteCollection))
									obj.ForceBuild();
							}
						}
					}
				}
			} catch {
			}
		}
	}
}
