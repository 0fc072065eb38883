/*
 * A component whose Start and Update are empty.
 */
using UnityEngine;

public class PowerupChampion : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	}
}
