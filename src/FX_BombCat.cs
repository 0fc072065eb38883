/*
 * Bomb-cat blast effect: it plays two light animations and scatters clouds outward from this
 * position, countClouds of them into each of the four diagonal quadrants, which gives 20 with the
 * default 5.
 */
using UnityEngine;

public class FX_BombCat : MonoBehaviour {

	public float countClouds = 5;
	public GameObject light01,light02;
	public GameObject cloudPrefab01,cloudPrefab02;
	
	void Start () {
		light01.animation.Play();
		light02.animation.Play();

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
		FX_BombCatCloud cloud;
		// Odd indices use the first prefab and even ones the second; each direction component is a
		// random 0 to 0.99 times the quadrant sign.
		if(0 < i%2) cloud = ((GameObject)Instantiate(cloudPrefab01,transform.position,Quaternion.identity)).GetComponent<FX_BombCatCloud>();	
		else cloud = ((GameObject)Instantiate(cloudPrefab02,transform.position,Quaternion.identity)).GetComponent<FX_BombCatCloud>();	
		cloud.dir = new Vector2(Random.Range(0,100)/100.0f*dir.x, Random.Range(0,100)/100.0f*dir.y);
	}
	
	void Update () {
		
	}
}
