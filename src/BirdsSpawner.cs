/*
 * Spawns up to maxCount birds over this spawner's lifetime, one at a time, each entering from a
 * random side just outside the camera bounds. A coroutine sets canSpawn after a delay. Update
 * consumes that flag, spawns a bird and restarts the timer with delaySpawn, so spawns after the
 * first are spaced by that delay. Each bird receives its travel direction and the widened bounds
 * it uses to despawn itself.
 */
using UnityEngine;
using System.Collections;

public class BirdsSpawner : MonoBehaviour {
	
	public float initialDelaySpawn = 5f;
	public GameObject[] birdsPrefab;
	public float delaySpawn = 6f;
	public int maxCount = 3;
	private int currentCount = 0;
	
	private bool canSpawn = false;
	
	private float minX;
	private float maxX;
	
	private void Start()
	{
		// The bounds are 150 units beyond the camera limits on each side.
		minX = CameraController.minX - 150f;
		maxX = CameraController.maxX + 150f;
		
		StartCoroutine(TimerDelaySpawn(initialDelaySpawn));//delay time init
	}
	
	private void Update()
	{
		if(canSpawn && currentCount < maxCount)
		{
			canSpawn = false;
			currentCount++;
			SpawnBird();
			StartCoroutine(TimerDelaySpawn(delaySpawn));
		}
	}
	
	private IEnumerator TimerDelaySpawn(float sec)
	{
		yield return new WaitForSeconds(sec);
		canSpawn = true;
	}
	
	private void SpawnBird()
	{
		// Random.Range gives 0 or 1 here, which is mapped to a direction of -1 or 1.
		int dir = Random.Range(0,2);
		
		if(dir == 0)
		{
			dir = -1;
		}
		
		Vector3 pos;
		if(GameManager.Instance.SetupInitLevel.VariousHeights){
		// Height is 300 plus 0 to 6 steps of 15 (300 to 390), raised by another 100 when
		// VariousHeights is set.
		pos = new Vector3(0,300 + Random.Range(0, 7) * 15 + 100, GameManager.Instance.SimSetupSettings.FarZ - 255);
		}else{
		pos = new Vector3(0,300 + Random.Range(0, 7) * 15, GameManager.Instance.SimSetupSettings.FarZ - 255);
		}
		
		if(dir < 0)
		{
			// Start 100 units past the bound on the side the bird flies away from; the bird
			// destroys itself 100 units past the opposite bound.
			pos.x = maxX + 100f;
		}
		else
		{
			pos.x = minX - 100f;
		}
		
		Bird bird;
		int indexBird = Random.Range(0, birdsPrefab.Length);
		bird = ((GameObject) Instantiate(birdsPrefab[Random.Range(0, birdsPrefab.Length)], pos, Quaternion.identity)).GetComponent<Bird>();
		
		
		
		if(0 < dir)
		{
			// Birds moving right are mirrored by a 180-degree turn about Y.
			bird.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
		}
		
		bird.dir = dir;
		bird.minX = minX;
		bird.maxX = maxX;
	}
}
