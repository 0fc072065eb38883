/*
 * Moves a bird sideways across the level while it bobs up and down, and destroys it once it flies
 * past the horizontal bounds its spawner set. When touched while the game runs and the level has
 * not ended, it stops moving and plays an explode animation and sound. Half a second later it
 * spawns four feather effects and two coins, then destroys itself. The touched flag separates the
 * flying path in Update from this dying path.
 */
using UnityEngine;
using System.Collections;

public class Bird : MonoBehaviour
{
	public GameObject fx_feather;
	public GameObject coin;
	
	public float speed = 350f;
	public float dir = 1f;
	private bool touched = false;
	
	/// <summary>
	/// minX and maxX are assigned by the spawner after instantiation rather than in the inspector;
	/// Update destroys the bird once it is 100 units beyond the far one.
	/// </summary>
	[System.NonSerialized]
	public float minX;
	[System.NonSerialized]
	public float maxX;
	
	public float speedY = 200f;
	public float variationY = 75f;
	private int dirY = - 1;
	
	private SkeletonAnimation skeletonAnim;
	private Vector3 currentSpeed;
	private float targetY;
	
	public AudioClip pio;
	public AudioClip explosionBird;
	
	private void Start()
	{
		skeletonAnim = transform.GetChild(0).GetComponent<SkeletonAnimation>();
		
		// dirY starts at -1, so the first target lies variationY below the start: from y = 400 the
		// bird sinks toward 325 and then climbs back toward 400.
		targetY = transform.position.y + variationY * dirY;
	}
	
	private void Update()
	{
		if(!touched)
		{
		// Once the target is passed, flip the vertical direction and set the next target
		// variationY the other way, which keeps the bird inside a band of that height.
		if(dirY < 0 && transform.position.y < targetY || 0 < dirY && targetY < transform.position.y)
		{
			dirY *= - 1;
			targetY = transform.position.y + variationY * dirY;
		}
		transform.position += Vector3.right * dir * speed * Time.deltaTime + Vector3.up * dirY * speedY * Time.deltaTime;
		
		if(dir < 0 && transform.position.x < minX - 100f || 0 < dir && maxX + 100f < transform.position.x )
		{
			Destroy(gameObject);
		}
		}
	}
	
	private void OnTouch()
	{
		// Touches are ignored while paused (timeScale 0) and after the level has ended.
		if(0f < Time.timeScale && !GameManager.Instance.GameStats.EndLevel){
			
		touched = true;
		skeletonAnim.animationName = "explode";
		skeletonAnim.timeScale = 0.5f;
		
		
		StartCoroutine(TimerDie());
		
		GameManager.Instance.Sound_Manager.PlaySoundEffect(explosionBird);
		}
		
	}
	
	
	private IEnumerator TimerDie(){
		
		//delay by effect
		yield return new WaitForSeconds(0.5f);
		//spawn fx_collection
		SpawnBrokenEffect();
		SpawnCoins();
		Destroy(gameObject);
		
	}
	
	private void SpawnBrokenEffect()
	{
		Vector3 pos;
		Feather air;
		
		for(int i = 0; i < 4; i++)
		{
			pos = this.transform.position + Vector3.right * Random.Range(-5, 5) * 5f + Vector3.up * Random.Range(-5,5) * 5f;
			air = ((GameObject)Instantiate(fx_feather,
				pos,
				Quaternion.identity)).GetComponent<Feather>();
			// The integer Random.Range excludes its upper bound, so rd is 0 or 1 and about half
			// the feathers are mirrored.
			float rd = Random.Range(0,2);
			if(0 < rd)
			{
				air.transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
			}
			
			// The first two feathers get dir -1 and the last two get dir 1.
			if(1 < i)
			{
				air.dir = 1;
			}
			else
			{
				air.dir = -1;
			}
		}
	}
	
	private void SpawnCoins()
	{
		CoinInteractiveCity coinMoney;
		for(int i = 0; i < 2; i++)
		{
			coinMoney = ((GameObject)Instantiate(coin,
				transform.position,
				Quaternion.identity)).GetComponent<CoinInteractiveCity>();
			
			// One coin gets direction -1 and the other gets 1.
			if(0 < i )
			{
				coinMoney.directionSpawn = 1;
			}
			else
			{
				coinMoney.directionSpawn = -1;
			}
		}
	}
}
