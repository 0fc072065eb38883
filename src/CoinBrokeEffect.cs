/*
 * Animates a broken coin piece: it spins every frame, is thrown sideways and up, falls under a
 * fixed per-frame pull, bounces once at a randomly shifted floor height, falls below it again,
 * then shrinks and destroys itself. indexState steps through these three phases in order.
 */
using UnityEngine;

public class CoinBrokeEffect : MonoBehaviour {

	public float lifeTime = 0.25f;
	public float speedAlpha = 1.0f;
	public float speedSize = 0.25f;
	public float rotationSpeed = 10.0f;

	private Vector3 currentSpeed;
	private int dir = 0;
	private int indexState = 0;
	private float initialY;

	private float startTimeLife;
	private Vector3 positionCoinGUI;

	private tk2dSprite sprite;

	void Start () {
		sprite = GetComponent<tk2dSprite>();
		// Integer Random.Range excludes its top value, so speedX is 30, 45 or 60, the vertical
		// start speed is 203, 206 or 209, and the floor offset is -50 to 40.
		int speedX = Random.Range(2,5)*15;
		dir = Random.Range(0,2);
		if(dir == 0) dir = -1;

		int speedY = Random.Range(1,4)*3;
		currentSpeed = new Vector3(dir*speedX, 200+speedY, 0);

		initialY = transform.position.y;
		initialY += Random.Range(-5,5)*10;

		positionCoinGUI = CoinGUI.instance.position;

		startTimeLife = Time.time;
	}
	
	void Update () {
		float dirScale = 1;
		if(Time.time < startTimeLife+lifeTime/2) dirScale = -1;
		transform.rotation = Quaternion.AngleAxis(transform.rotation.eulerAngles.z+dir*rotationSpeed, Vector3.forward);
		switch (indexState) {
			case 0:
				// The speed check keeps the bounce from firing while the piece is still rising,
				// even when the floor offset puts initialY above the start.
				if(transform.position.y <= initialY && currentSpeed.y <0){
					currentSpeed.y = 150;
					indexState++;
				}
				else{
					transform.position += currentSpeed*Time.deltaTime;
					currentSpeed += Vector3.down*10;
				}
				break;
			case 1:
				if(transform.position.y <= initialY && currentSpeed.y <0){
					indexState++;
				}
				else{
					transform.position += currentSpeed*Time.deltaTime;
					currentSpeed += Vector3.down*10;
				}
				break;
			case 2:
				if(transform.localScale.x < 0.1f)
				{
					Destroy(gameObject);
				}
				// Scale drops 0.1 per frame, so from scale 1 the piece is destroyed after about
				// ten frames.
				transform.localScale -= new Vector3(0.1f,0.1f,0.1f);
				break;
		}
	}
}
