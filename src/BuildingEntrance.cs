using UnityEngine;

public class BuildingEntrance : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Only colliders tagged "Sim" are logged; all others are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Sim"){
			Debug.Log(" BuildingEntrance!!");
		}
	}
}
