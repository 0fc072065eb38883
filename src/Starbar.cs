/*
 * Drives a star bar's skeleton animation by comparing the level's infected count with its bronze,
 * silver and gold thresholds. Update runs a small state machine. Each state checks for a rise to a
 * higher tier, and bronze and silver also check for a drop to a lower one. The state then picks
 * the transition clip to play. Gold is final. The count is stored every frame, so a drop counts
 * only if the count fell since the last frame.
 */
using UnityEngine;

public class Starbar : MonoBehaviour 
{
	public enum stateStarbar
	{
		none = 0,
		bronze,
		silver,
		gold
	}
	public GameObject starBar;
	private SkeletonAnimation starBarAnimation;
	private	int lastNumberInfected = 0;
	
	private  stateStarbar currentStateStarbar = stateStarbar.none;
	
	// Use this for initialization
	void Start () 
	{
		starBar.transform.position += Vector3.right*1.5f;
		starBarAnimation = starBar.GetComponent<SkeletonAnimation>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (currentStateStarbar)
		{
			case stateStarbar.none:
				// From none, the highest tier reached wins. For example, with thresholds 10, 20
				// and 30 and 25 infected, the bar goes straight to silver.
				if (GameManager.Instance.SetupInitLevel.NumberGoldInfected <= GameManager.Instance.NumberInfected)
				{
						PlayAnimation("noneToGoldAnim");
						currentStateStarbar = stateStarbar.gold;
				}
				else if (GameManager.Instance.SetupInitLevel.NumberSilverInfected <= GameManager.Instance.NumberInfected)
				{
					PlayAnimation("noneToSilverAnim");
					currentStateStarbar = stateStarbar.silver;
				}
				else if (GameManager.Instance.SetupInitLevel.NumberBronzeInfected <= GameManager.Instance.NumberInfected)
				{
					PlayAnimation("bronzeAnim");
					currentStateStarbar = stateStarbar.bronze;
				}
				break;
				
			case stateStarbar.bronze:
				if (GameManager.Instance.SetupInitLevel.NumberGoldInfected <= GameManager.Instance.NumberInfected)
				{
					PlayAnimation("bronzeToGoldAnim");
					currentStateStarbar = stateStarbar.gold;
				}
				else if (GameManager.Instance.SetupInitLevel.NumberSilverInfected <= GameManager.Instance.NumberInfected)
				{
					PlayAnimation("silverAnim");
					currentStateStarbar = stateStarbar.silver;
				}
			
				// A downgrade is only considered when the count has fallen since the previous
				// frame, and from bronze it goes back to none once the count is below the bronze
				// threshold.
				if (GameManager.Instance.NumberInfected < lastNumberInfected)
				{
					if (GameManager.Instance.NumberInfected < GameManager.Instance.SetupInitLevel.NumberBronzeInfected)
					{
						PlayAnimation("bronzeToNoneAnim");
						currentStateStarbar = stateStarbar.none;
					}
				}
				break;
				
			case stateStarbar.silver:
				if (GameManager.Instance.SetupInitLevel.NumberGoldInfected <= GameManager.Instance.NumberInfected)
				{
					PlayAnimation("goldAnim");
					currentStateStarbar = stateStarbar.gold;
				}
				// From silver, a fall below bronze returns to none, while a fall below only the
				// silver threshold drops back to bronze.
				if( GameManager.Instance.NumberInfected < lastNumberInfected)
				{
					if (GameManager.Instance.NumberInfected < GameManager.Instance.SetupInitLevel.NumberBronzeInfected)
					{
						PlayAnimation("silverToNoneAnim");
						currentStateStarbar = stateStarbar.none;
					}
					else if (GameManager.Instance.NumberInfected < GameManager.Instance.SetupInitLevel.NumberSilverInfected)
					{
						PlayAnimation("silverToBronzeAnim");
						currentStateStarbar = stateStarbar.bronze;
					}
				}
				break;
			
			// Gold has no exit, so later drops in the count leave the bar at gold.
			case stateStarbar.gold: break;
		}
		
		// Stored last so that the next frame can compare against it and detect a drop.
		lastNumberInfected = GameManager.Instance.NumberInfected;
	}
	
	private void PlayAnimation(string animationName)
	{
		starBarAnimation.animationName = animationName;
	}
}
