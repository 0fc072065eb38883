using UnityEngine;

public class TriggerCatBoddyCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Bullet"){
				Bullet bullet = other.transform.GetComponent<Bullet>();
				if(bullet != null){
					// Shots unable to defeat cats pass through without effect or being destroyed.
					if(bullet.AllowDefeatCat){
						bullet.SetImpactCatBullet(transform.parent);
					}
				}
		}
	}
}
