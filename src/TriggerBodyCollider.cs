using UnityEngine;

public class TriggerBodyCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// The body collider is a child, so the person is found on its parent; hits on other objects
	/// are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Bullet"){
			SimController sim = transform.parent.GetComponent<SimController>();
			if(sim != null){
				Bullet bullet = other.transform.GetComponent<Bullet>();
				if(bullet != null){
					bullet.SetImpactBullet(sim);
				}
			}
		}
	}
}
