/*
 * A warning variant of HelperCircle whose own Update, ChangeAlpha and timer tint the child with
 * currentColor instead of its own colour. EnableCircle activates the object and picks a mode.
 * Screaming turns the child yellow, plays the animation at speed 6 and freezes alpha at 1. Warning
 * turns it red, sets the speed to 1 and resumes the pulse.
 */
using UnityEngine;
using System.Collections;

public class HelperCircleWarning : HelperCircle
{
	public enum TypeCircle
	{
		NONE_CIRCLE	=	0,
		SCREAM_CIRCLE,
		WARN_CIRCLE
	};

	public Color colorRed;
	public Color colorYellow;

	Color currentColor;

	bool screamingState			=	false; 

	// Use this for initialization
	void Start () 
	{
		currentAlpha		=	maxAlpha;
		currentColor		=	colorRed;
	
		currentAlpha		=	maxAlpha;
	}
	
	// Update is called once per frame
	void Update () 
	{

		// In screaming mode the pulse stops and alpha stays where SetCircleScreaming put it.
		if (!wait && !screamingState)
		{
			if (currentAlpha < 0.0f || maxAlpha < currentAlpha)
			{
				if (currentAlpha < 0.0f)
				{
					wait		=	true;
					StartCoroutine(TimerDelayAlpha());

					currentAlpha	=	0.0f;
				
				}
				else if (maxAlpha < currentAlpha)
				{
					currentAlpha	=	maxAlpha;
				}

				dirAlpha	*=	-1;				
			}

			ChangeAlpha();
			currentAlpha		+=	dirAlpha * Time.deltaTime;
		}
	}

	void enableCircle(bool enableC)
	{
		transform.gameObject.SetActive(enableC);
	}

	public void DisableCircle()
	{
		transform.gameObject.SetActive(false);
	}

	public void EnableCircle(TypeCircle tCircle)
	{
		transform.gameObject.SetActive(true);

		// NONE_CIRCLE only activates the object and keeps the current mode.
		if (tCircle == HelperCircleWarning.TypeCircle.SCREAM_CIRCLE)
		{
			SetCircleScreaming();
		}

		if (tCircle == HelperCircleWarning.TypeCircle.WARN_CIRCLE)
		{
			SetCircleWarning();	
		}
	}

	void ChangeAlpha()
	{

		sprite.color			=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										currentAlpha);

		spriteChild.color		=	new Color(
										currentColor.r,
										currentColor.g,
										currentColor.b,
										currentAlpha);
	}


	public void SetCircleScreaming()
	{
		currentColor				=	colorYellow;	//	Yellow
		animation.Play();
		screamingState				=	true;
		animation["helper_infectCircle"].speed		=	6;
		currentAlpha				=	1.0f;

		ChangeAlpha();
	}

	/// <summary>
	/// Leaving screaming mode with alpha at 1, above maxAlpha, makes the next Update clamp alpha to
	/// maxAlpha and reverse the fade direction.
	/// </summary>
	public void SetCircleWarning()
	{
		currentColor				=	colorRed;		//red
		animation["helper_infectCircle"].speed		=	1;
		screamingState				=	false;
	}

	IEnumerator TimerDelayAlpha()
	{
		yield return new WaitForSeconds(delayOff);

		wait		=	false;
	}

}
