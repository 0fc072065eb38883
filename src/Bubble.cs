/*
 * Spawns a bubble at a tenth of its size that rises at a fixed speed, drifts sideways and grows to
 * about 0.75 scale. A repeating coroutine reverses the sideways direction after a random 0.75 to
 * 1.25 seconds, and the bubble plays "explode" and destroys itself once its local y passes maxY.
 */
using UnityEngine;
using System.Collections;

public class Bubble : MonoBehaviour {

	private int dir;
	public float maxY;
	bool died = false;
	float speedX = 8.0f;
	float speedY = 10.0f;

	bool timerDirectionEnd = false;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		// Random.Range with ints excludes the upper bound, so this yields 0 or 1, and 0 is then
		// remapped so dir is always -1 or +1.
		dir = Random.Range(0,2);

		if (dir == 0)
		{
			dir = -1;
		}

		StartCoroutine(timerDirection());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!died)
		{

			if (timerDirectionEnd)
			{
				timerDirectionEnd = false;
				// The coroutine only raises the flag, so the next cycle is started here, which
				// gives an endless chain of direction flips until the bubble dies.
				StartCoroutine(timerDirection());
			}

			transform.position = new Vector3(transform.position.x + dir * speedX * Time.deltaTime, transform.position.y + speedY * Time.deltaTime, transform.position.z);

			if (transform.localScale.x < 0.75f)
			{
				// Growth is 5 units per second, so going from 0.1 to 0.75 takes about 0.13 s, or
				// roughly eight frames at 60 fps.
				transform.localScale = new Vector3(transform.localScale.x + 5 * Time.deltaTime, transform.localScale.x + 5 * Time.deltaTime,1);
			}

			if (maxY < transform.localPosition.y)
			{
				// timerDie sets died before its first yield, so the coroutine starts only once.
				StartCoroutine(timerDie());
			}
		}

	}


	IEnumerator timerDirection()
	{
		float timerAuxiliar = Random.Range(0.75f,1.25f);

		yield return new WaitForSeconds(timerAuxiliar);
		timerDirectionEnd = true;
		dir *= -1;
	}
	
	IEnumerator timerDie()
	{
		died = true;
		GetComponent<tk2dSpriteAnimator>().Play("explode");

		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}
}
