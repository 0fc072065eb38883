/*
 * One blast cloud: it flies along the spawner-set dir at a randomly reduced speed while spinning.
 * A coroutine started in Start marks it dying after timeLife, and from then on Update slows it and
 * fades it until it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class FX_BombCatCloud : MonoBehaviour {

	[System.NonSerialized]
	public Vector2 dir = Vector2.zero;
	[System.NonSerialized]
	public float speed = 200;
	[System.NonSerialized]
	public float rotationSpeed = 2;
	[System.NonSerialized]
	float timeLife = 0.4f;

	private tk2dSprite sprite;
	private int dirRotation;
	private bool startDying = false;

	void Start()
	{
		StartCoroutine(TimerLifeTime());
		sprite = GetComponent<tk2dSprite>();
		// Float Random.Range, so the default 200 becomes a speed between 150 and 200.
		speed -= Random.Range(0,speed/4);
		dirRotation = Random.Range(0,2);
		if(dirRotation < 1) dirRotation = -1;
	}
	
	void Update () {
		renderer.enabled = true;
		transform.localScale = new Vector3(1,1,1);
		if(startDying)
		{
			speed -= speed*Time.deltaTime;
			// Alpha drops one unit per second, so an opaque cloud is destroyed about a second
			// after dying begins.
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,sprite.color.a - (Time.deltaTime));
			transform.position += (Vector3.right*dir.x+Vector3.up*dir.y)*speed*Time.deltaTime;
			if(sprite.color.a <= 0)
				Destroy(gameObject);
		}
		else
		{
			transform.position += (Vector3.right*dir.x+Vector3.up*dir.y)*speed*Time.deltaTime;
		}
		transform.Rotate(0,0,dirRotation*rotationSpeed);
	}
	
	IEnumerator TimerLifeTime()
	{
		yield return new WaitForSeconds(timeLife);
		startDying = true;
	}
}
