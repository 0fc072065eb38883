/*
 * Chooses which prefab a draggable cat uses: on Start it reads the active skin number stored under
 * idSkin, casts it to SkinType and copies the matching entry's prefab into
 * DroppableBaseCat.prefab.
 */
using UnityEngine;

public class CatSkinController : MonoBehaviour {


	public enum SkinType
	{
		NONE = 0,
		BLACK_CAT = 1,
		MAGIC_CAT = 2,
		BAT_CAT   = 3,
	}

	[System.Serializable]
	public class CatSkin
	{
		public SkinType skinType;
		public GameObject catPrefab;
	}

	public string idSkin; //PrefsManager static idOfTheSkin
	public CatSkin[] posibleCatSkins; //Each SkinType
	
	private DroppableBaseCat droppableCat;
	
	// Use this for initialization
	void Start () 
	{
		droppableCat = GetComponent<DroppableBaseCat>();
		CheckEnabledSkins();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void CheckEnabledSkins()
	{
		SkinType skinActive = (SkinType)PlayerPrefsManager.GetSkinActive(idSkin);
		for (int i = 0; i < posibleCatSkins.Length; i++) 
		{
			// If several entries share the type, the last one wins; if none match, the prefab is
			// left as it was.
			if(posibleCatSkins[i].skinType == skinActive)
			{
				droppableCat.prefab = posibleCatSkins[i].catPrefab;
			}
		}
	}
}
