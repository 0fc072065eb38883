using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ninja power-up, a component of the level. powerUpNinjaActived is set by PowerupButton once the
/// power-up is bought; while it is set the level timer stops (GameManager) and cats can't be dragged
/// (DroppableBaseCat). The ninja cat (catPrefab) then sends a shuriken at each sim with a shield, and
/// when they have all landed the power-up ends.
/// </summary>
public class PowerUpNinja : PowerUp
{
	public static bool powerUpNinjaActived = false;
	public GameObject shurikenPrefab;

	//=====================================
	//	Inicialization
	//=====================================
	void Awake () {
		// The flag is static and outlives a level load, so each level starts with the power-up off.
		powerUpNinjaActived = false;
	}

	//==========================================
	//	Update
	//==========================================
	void Update () {
		if(powerUpNinjaActived && !used)
		{
			used = true;
			StartCoroutine(ThrowShurikens());
		}
	}

	//==========================================
	//	ThrowShurikens
	//==========================================
	IEnumerator ThrowShurikens()
	{
		GameObject ninjaCat = (GameObject)Instantiate(catPrefab,transform.position,Quaternion.identity);
		List<GameObject> shurikens = new List<GameObject>();
		for (int i = 0; i < GameManager.Instance.ListSims.Count; i++)
		{
			SimController sim = GameManager.Instance.ListSims[i];
			if (sim != null && sim.Stats.HasShield)
			{
				GameObject shuriken = (GameObject)Instantiate(shurikenPrefab,sim.transform.position,Quaternion.identity);
				shuriken.GetComponent<PU_ninjaCat_shuriken>().targetSim = sim;
				shurikens.Add(shuriken);
			}
		}
		// Each shuriken destroys itself once it has taken its sim's shield.
		while (shurikens.Exists(shuriken => shuriken != null))
			yield return null;
		Destroy(ninjaCat);
		powerUpNinjaActived = false;
	}
}
