/*
 * Shows one of three containers based on Facebook login state: logout when logged in, login when
 * logged out but the Facebook coins were already given, otherwise the bonus offer. TimerStart
 * applies this after half a second and plays an animation, Update reapplies it every frame, and
 * UpdateButton and DesactiveBonusContainter also move the button to x 246.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;

public class FacebookButton : MonoBehaviour 
{
	public GameObject bonusContainter;
	public GameObject loginContainter;
	public GameObject logoutContainter;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(TimerStart());
	}

	IEnumerator TimerStart()
	{
		yield return new WaitForSeconds(0.5f);
		
		if(FB.IsLoggedIn)
		{ 
			bonusContainter.SetActive(false);
			loginContainter.SetActive(false);
			logoutContainter.SetActive(true);
			// The logged-in and coins-given states play the clip named button06; the bonus state
			// plays the default clip.
			animation.Play("button06");		
		}
		else 
		{
			if (PlayerPrefsManager.IsFBCoinsGave())
			{
				bonusContainter.SetActive(false);
				loginContainter.SetActive(true);
				logoutContainter.SetActive(false);
				animation.Play("button06");
			}
			else
			{
				bonusContainter.SetActive(true);
				loginContainter.SetActive(false);
				logoutContainter.SetActive(false);
				animation.Play();
			}						
		}
	}

	void Update()
	{
		if (FB.IsLoggedIn)
		{
			bonusContainter.SetActive(false);
			loginContainter.SetActive(false);
			logoutContainter.SetActive(true);			
		}
		else
		{			
			if (PlayerPrefsManager.IsFBCoinsGave())
			{
				bonusContainter.SetActive(false);
				loginContainter.SetActive(true);
				logoutContainter.SetActive(false);
			}
			else
			{
				bonusContainter.SetActive(true);
				loginContainter.SetActive(false);
				logoutContainter.SetActive(false);
			}
		}
	}


	public void UpdateButton()
	{
		if (FB.IsLoggedIn)
		{
			bonusContainter.SetActive(false);
			loginContainter.SetActive(false);
			logoutContainter.SetActive(true);		

			// The bonus state leaves the position unchanged; the other two states snap x to 246.
			transform.localPosition		=	new Vector3(246.0f, transform.localPosition.y, transform.localPosition.z);	
		}
		else
		{			
			if (PlayerPrefsManager.IsFBCoinsGave())
			{
				bonusContainter.SetActive(false);
				loginContainter.SetActive(true);
				logoutContainter.SetActive(false);

				transform.localPosition		=	new Vector3(246.0f, transform.localPosition.y, transform.localPosition.z);	
			}
			else
			{
				bonusContainter.SetActive(true);
				loginContainter.SetActive(false);
				logoutContainter.SetActive(false);	
			}
			
		}
	}

	/// <summary>
	/// Forces the logged-in layout; Update recomputes the containers every frame, so that layout
	/// lasts only while FB.IsLoggedIn is true, though the x position stays.
	/// </summary>
	public void DesactiveBonusContainter()
	{
			bonusContainter.SetActive(false);
			loginContainter.SetActive(false);
			logoutContainter.SetActive(true);		
			transform.localPosition		=	new Vector3(246.0f, transform.localPosition.y, transform.localPosition.z);	

	}

}
