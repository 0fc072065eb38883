using UnityEngine;
using System.Collections;

public class PU_ninjaCat_shuriken : MonoBehaviour {

	//==============================
	//	PowerUp Ninja Cat Effects
	//==============================

	public SimController targetSim;
	public GameObject fx_shuriken;

	// Use this for initialization
	void Start () {
		// After 0.75 seconds the shield on targetSim is removed, the shuriken effect spawns and
		// this object destroys itself.
		StartCoroutine(TimerRemoveShield());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//==========================================
	//	TimerRemoveShield
	//==========================================
	IEnumerator TimerRemoveShield()
	{
		yield return new WaitForSeconds(0.75f);
		// targetSim has to be assigned before the timer runs out.
		targetSim.RemoveShield();
		Instantiate(fx_shuriken,transform.position,Quaternion.identity);
		Destroy(gameObject);
	}
}
