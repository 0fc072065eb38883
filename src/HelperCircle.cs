/*
 * Pulses the alpha of a sprite and its first child. Starting at maxAlpha, it fades at one unit per
 * second to zero, holds there for delayOff seconds through TimerDelayAlpha, then fades back up and
 * turns at maxAlpha without a pause.
 */
using UnityEngine;
using System.Collections;

public class HelperCircle : MonoBehaviour 
{

	public float delayOff			=	2.0f;
	public float maxAlpha			=	0.75f;

	protected tk2dSprite sprite;
	protected tk2dSprite spriteChild;

	protected int dirAlpha			=	-1;

	protected float currentAlpha;

	protected bool wait				=	false;

	protected bool activeCircle		=	false;


	// Use this for initialization
	void Awake () 
	{
		Initialize();

		currentAlpha		=	maxAlpha;

	}

	protected void Initialize()
	{
		// Needs a tk2dSprite on this object and on its first child.
		sprite					=	GetComponent<tk2dSprite>();
		spriteChild				=	transform.GetChild(0).GetComponent<tk2dSprite>();

		sprite.color			=	new Color(
									sprite.color.r,
									sprite.color.g,
									sprite.color.b,
									maxAlpha);
	}

	// Update is called once per frame
	void Update () 
	{

		// wait freezes the pulse during the hold. With maxAlpha 0.75 and delayOff 2, a cycle is
		// 0.75 s fading out, 2 s hidden and 0.75 s fading in.
		if (!wait)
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

	void LateUpdate()
	{
		// Keeps the circle at depth -250 after other movement in the frame.
		transform.position	=	new Vector3(transform.position.x, transform.position.y, -250.0f);
	}

	void ChangeAlpha()
	{
		sprite.color			=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										currentAlpha);

		spriteChild.color		=	new Color(
										spriteChild.color.r,
										spriteChild.color.g,
										spriteChild.color.b,
										currentAlpha);

	}

	IEnumerator TimerDelayAlpha()
	{
		yield return new WaitForSeconds(delayOff);

		wait		=	false;
	}
}
