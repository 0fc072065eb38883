/*
 * Coin sparkle: it is flung out at a random speed, pulled down each frame, shrinks during the
 * first half of lifeTime and grows during the second, and a coroutine destroys it after lifeTime.
 */
using UnityEngine;
using System.Collections;

//===============================
//	CoinShiny
//	Shiny effect in coins
//===============================

public class ShinyCoinEffect : MonoBehaviour {

	public float lifeTime = 0.25f;
	public float speedAlpha = 1.0f;
	public float speedSize = 0.25f;

	private Vector3 currentSpeed;
	private float initialY;

	private float startTimeLife;
	private Vector3 positionCoinGUI;

	private tk2dSprite sprite;

	void Start () {
		sprite = GetComponent<tk2dSprite>();
		// Horizontal speed is 200 to 500, and vertical speed is 200 plus -400 to 400, so from -200
		// to 600.
		int speedX = Random.Range(2,6)*100;
		int dir = Random.Range(0,2);
		if(dir == 0) dir = -1;

		int speedY = Random.Range(-4,5)*100;
		currentSpeed = new Vector3(dir*speedX, 200+speedY, 0);

		initialY = transform.position.y;
		initialY += Random.Range(-5,5)*5;

		positionCoinGUI = CoinGUI.instance.position;

		startTimeLife = Time.time;
		StartCoroutine(TimerLife());
	}
	
	void Update () {
		float dirScale = 1;
		// dirScale stays -1 until half of lifeTime has passed, so with the defaults the sparkle
		// shrinks for the first 0.125 s.
		if(Time.time < startTimeLife+lifeTime/2) dirScale = -1;
		transform.localScale += dirScale*((Vector3.up*Time.deltaTime*speedSize) + (Vector3.right*Time.deltaTime*speedSize));
		transform.position += currentSpeed*Time.deltaTime;
		currentSpeed += Vector3.down*20;
	}

	IEnumerator TimerLife()
	{
		yield return new WaitForSeconds(lifeTime);
		Destroy(gameObject);
	}
}
