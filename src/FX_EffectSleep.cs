/*
 * Loops a rising sleep sprite: after an optional hidden start delay it climbs, drifts sideways
 * ever faster and grows, then past a height limit it fades and is put back at a fixed start point.
 * Update only acts while canStart is true, and the respawn flag lets just one reset coroutine run
 * per climb.
 */
using UnityEngine;
using System.Collections;

public class FX_EffectSleep : MonoBehaviour {

	private float maxPositionY = 165.0f;
	private Vector3 startPosition = new Vector3(314.08F,113.50F,0);
	public Vector3 currentPosition;
	private Vector3 velocity = Vector3.up;
	public float xAccel = 0.25f;

	private float scaleSpeed = 0.05f;
	public float startDelay = 0;
	private bool canStart = true;
	private bool respawn = false;
	
	private tk2dSprite sprite;

	void Start () {
		sprite = GetComponent<tk2dSprite>();

		if(0<startDelay)
		{
			canStart = false;
			StartCoroutine(TimerStartDelay());
		}
	}

	IEnumerator TimerStartDelay()
	{
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,0);
		yield return new WaitForSeconds(startDelay);
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,1);
		canStart = true;
	}
	
	void Update () {
		if(canStart)
		{
			velocity += Vector3.right*Time.deltaTime*xAccel;
			// Velocity is added per frame, not scaled by frame time, so the climb is one unit
			// upward per frame.
			transform.position += velocity;
			transform.localScale += (Vector3.up+Vector3.right)*scaleSpeed*Time.deltaTime;

			// The limit is checked in local space, the same space the reset position uses.
			if(maxPositionY < transform.localPosition.y)
			{
				FaceOut();
				if(!respawn){
					respawn = true;
					StartCoroutine(TimerRespawn());
				}
			}
		}
	}

	void FaceOut()
	{
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a-2*Time.deltaTime);
	}

	IEnumerator TimerRespawn()
	{
		yield return new WaitForSeconds(0.75f);
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,1);
		// Keeps the current local z, and the next lines reset scale to half and velocity to
		// straight up.
		transform.localPosition = startPosition + Vector3.forward*transform.localPosition.z;
		transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		velocity = Vector3.up;
		respawn = false;
	}
}
