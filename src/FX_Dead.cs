/*
 * Death puff: it scatters countClouds clouds into each of the four diagonal quadrants around this
 * position, eight with the default of 2.
 */
using UnityEngine;

public class FX_Dead : MonoBehaviour {

	public float countClouds = 2;
	public GameObject cloudPrefab01,cloudPrefab02;
	
	void Start () {
		InitializeCloud();
	}

	void InitializeCloud()
	{
		for(int i = 0; i < countClouds; i++)
			SpawnCloud(new Vector2(1,1),i);
		for(int i = 0; i < countClouds; i++)
			SpawnCloud(new Vector2(-1,1),i);
		for(int i = 0; i < countClouds; i++)
			SpawnCloud(new Vector2(1,-1),i);
		for(int i = 0; i < countClouds; i++)
			SpawnCloud(new Vector2(-1,-1),i);
	}

	void SpawnCloud(Vector2 dir, int i)
	{
		FX_DeadCatCloud cloud;
		// Odd indices take the first prefab and even the second; each direction component is a
		// random 0 to 0.99 times the quadrant sign.
		if(0 < i%2) cloud = ((GameObject)Instantiate(cloudPrefab01,transform.position,Quaternion.identity)).GetComponent<FX_DeadCatCloud>();	
		else cloud = ((GameObject)Instantiate(cloudPrefab02,transform.position,Quaternion.identity)).GetComponent<FX_DeadCatCloud>();	
		cloud.dir = new Vector2(Random.Range(0,100)/100.0f*dir.x, Random.Range(0,100)/100.0f*dir.y);
	}
	
	void Update () {
	}
}
