/*
 * A falling feather: it sinks at a steady rate and swings left and right between random turning
 * points, then fades out after timeLife and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Feather : MonoBehaviour {

	[System.NonSerialized]
	public float speedX = 60;
	[System.NonSerialized]
	public float speedY = 75;
	[System.NonSerialized]
	public int dir = 0;
	[System.NonSerialized]
	public float timeLife = 1.5f;
	private float destinationX;

	private tk2dSprite sprite;
	private bool startDying = false;

	void Start () {
		StartCoroutine(TimerDie());
		sprite = GetComponent<tk2dSprite>();
		// The integer divisor is 1 to 5, so the default 60 becomes 30, 45, 50, 52.5 or 54.
		speedX -= speedX/2/Random.Range(1,6);
		SetRandomDetinationX();
	}
	
	void Update () {
		// It turns once it passes the target in its current direction; a dir of 0 never turns and
		// gives no sideways motion.
		if(dir < 0 && transform.position.x < destinationX || 0 < dir && destinationX < transform.position.x)
			SetRandomDetinationX();

		transform.position += Vector3.right*dir*speedX*Time.deltaTime-Vector3.up*speedY*Time.deltaTime;
		if(startDying)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - Time.deltaTime*4);
			if(sprite.color.a <= 0)
				Destroy(gameObject);
		}
	}

	void SetRandomDetinationX()
	{
		dir *= -1;
		// Flips dir first, then sets the next target 30 to 39 units that way.
		destinationX = transform.position.x + dir*Random.Range(30,40);
	}

	IEnumerator TimerDie()
	{
		yield return new WaitForSeconds(timeLife);
		startDying = true;
	}
}
