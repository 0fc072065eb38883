/*
 * Shows a world frame. If the frame can be locked, Start unlocks it once the saved star total
 * reaches the required count, and otherwise prints the current total. PlayAnimation moves a
 * screen-position counter and plays the matching frame clip forwards or backwards.
 */
using UnityEngine;

public class FrameController : MonoBehaviour
{

	public int positionScreen = 0; 
	public int IndexWorld = 0;
	public bool	canBeLocked = false;
	private int currentStars = 0;
	public int totalStarsNeeded = 0;
	public bool isLock = true;
	public GameObject lockContainter;
	public tk2dTextMesh currentStarsText;
	
	// Use this for initialization
	void Start ()
	{
		if(canBeLocked)
		{
			// The stars the player has earned so far are shown against the total needed.
			currentStars = PlayerPrefsManager.GetTotalStars();
			if(currentStars < totalStarsNeeded)
			{
				currentStarsText.text = ""+currentStars;
			}
			else{
				lockContainter.SetActive(false);
				isLock = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void PlayAnimation(bool right)
	{
		if(right)
			positionScreen++;
		
		// Going right, the counter moves before this check; going left, it moves after. Both
		// directions of one step therefore use the same clip: from 2, right plays clip 03 forwards
		// and leaves 3, and from 3, left plays clip 03 backwards and leaves 2. Outside 1 to 6 the
		// hidden clip plays.
		if(0 < positionScreen && positionScreen < 7)
		{
			if(right){
				animation["animationFrame0"+positionScreen].speed = 1;
				animation["animationFrame0"+positionScreen].time = 0;
			}
			else{
				animation["animationFrame0"+positionScreen].speed = -1;
				// Reverse play starts at the clip's end, so a speed of -1 runs it back to the
				// start.
				animation["animationFrame0"+positionScreen].time = animation["animationFrame0"+positionScreen].length;
			}
			animation.Play("animationFrame0"+positionScreen);
		}
		else{
			animation.Play("animationFrameHidden");
		}
		if(!right)
			positionScreen--;
	}
}
