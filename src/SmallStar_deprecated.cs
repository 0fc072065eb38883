/*
 * Fades in a small star sprite as the infected count reaches each threshold. Gold, then silver,
 * then bronze are checked in that order, so at most one star fires per frame. PlayAnimation
 * restarts the fade from alpha 0.
 */
using UnityEngine;

public class SmallStar_deprecated : MonoBehaviour 
{
	private tk2dSprite sprite;
	private bool bronzeStar = false;
	private bool silverStar = false;
	private bool goldStar = false;
	private float alpha = -1;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<tk2dSprite>();
		sprite.color = new Color(1.0f,1.0f,1.0f,0);
	}
	
	// Update is called once per frame
	void Update (){
		if(GameManager.Instance.NumberInfected > 0)
		{
			if(GameManager.Instance.SetupInitLevel.NumberGoldInfected <= GameManager.Instance.NumberInfected && !goldStar)
			{
				goldStar = true;
				sprite.SetSprite(sprite.GetSpriteIdByName("smallGoldStar"));
				PlayAnimation();
			}
			else
			if(GameManager.Instance.SetupInitLevel.NumberSilverInfected <= GameManager.Instance.NumberInfected && !silverStar )
			{
				silverStar = true;
				sprite.SetSprite(sprite.GetSpriteIdByName("smallSilverStar"));
				PlayAnimation();
			}
			else{
				// Bronze keeps whatever sprite is already set and only restarts the fade.
				if(GameManager.Instance.SetupInitLevel.NumberBronzeInfected <= GameManager.Instance.NumberInfected && !bronzeStar)
				{
					bronzeStar = true;
					PlayAnimation();
				}
			}
		}
		// Alpha stays at -1 until a star fires. After that it grows with frame time, and the
		// colour uses 1.5 times its value, so the sprite reads as fully opaque after about 0.67
		// seconds.
		if(alpha >= 0 && alpha < 1)
		{
			alpha += Time.deltaTime;
			sprite.color = new Color(1.0f,1.0f,1.0f,alpha*1.5f);
		}
	}
	private void PlayAnimation()
	{
		alpha = 0;
		sprite.color = new Color(1.0f,1.0f,1.0f,1);
	}
}
