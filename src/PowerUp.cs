/*
 * Holds a power-up's used flag and cat prefab; Start and Update do nothing.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

	[System.NonSerialized]
	public bool used = false;
	/// <summary>
	/// Static, so a single value is shared by every PowerUp.
	/// </summary>
	public static bool restrictionActive = false;
	public GameObject catPrefab;
	
	//=====================================
	//	Inicialization
	//=====================================
	void Start () {
		
	}
	
	//==========================================
	//	Update
	//==========================================
	void Update () {
		
	}
}
