/*
 * Counts up the win panel's zombie and coin numbers one at a time once SetWinPanel starts them.
 * Each counter steps only when its own delay has passed since its last step, and it plays its text
 * animation on each step. It stops at the game's infected count or the level's coins.
 */
using UnityEngine;

public class WinPanelController : MonoBehaviour {
	
	public GameObject panel;
	public GameObject goldeStars;
	public GameObject silverStars;
	public GameObject bronzeStars;
	public tk2dTextMesh zombies;
	public tk2dTextMesh maxZombies;
	public tk2dTextMesh coins;
	
	private bool firstTime = true;
	private float currentZombies = 0;
	private float currentCoins = 0;
	private bool startCount = false;
	
	public float delayCountZombies = 0.2f;
	private float startTimerCountZombies = -1;
	
	public float delayCountCoins = 0.1f;
	private float startTimerCountCoins = -1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startCount){
			if(currentZombies < GameManager.Instance.NumberInfected)
			{
				// The timer must be positive, so counting stays idle until SetWinPanel sets it.
				// For example, with the 0.2-second default delay, 12 infected take about 2.4
				// seconds to count up.
				if((startTimerCountZombies > 0 && startTimerCountZombies + delayCountZombies < Time.time ))
				{
					currentZombies++;
					zombies.text = ""+currentZombies;
					startTimerCountZombies = Time.time;
					zombies.animation.Play();
				}
			}
			if(currentCoins < GameManager.Instance.GameStats.LevelCoins){
				if((startTimerCountCoins > 0 && startTimerCountCoins + delayCountCoins < Time.time ))
				{
					currentCoins++;
					coins.text = ""+currentCoins;
					startTimerCountCoins = Time.time;
					coins.animation.Play();
				}
			}
		}
	}
	
	public void SetWinPanel(){
		maxZombies.text = ""+GameManager.Instance.ListSims.Count;
		startCount = true;
		// Both timers start now, so each counter's first step comes one delay later.
		startTimerCountZombies = Time.time;
		startTimerCountCoins = Time.time;
	}
}
