/*
 * Shows a hint hand and its arrow after an idle delay, fades the hand out, then schedules it
 * again, repeating until the static catMoved flag is set. Start waits firstTimeShowHand.
 * TimeToShow then plays the animation and starts TimeToFaceOut, which sets faceOut after
 * timeFaceOut seconds. Update then lowers the sprite alpha each frame. At zero alpha Update hides
 * both and restarts TimeToShow with timeShowHand.
 */
using UnityEngine;
using System.Collections;

public class HelperHandAfk : MonoBehaviour 
{
	public float firstTimeShowHand = 3f;
	public float timeShowHand = 5f;
	
	private tk2dSprite sprite;
	
	public GameObject arrowHelper;
	
	private bool faceOut = false;
	
	public float speedFaceOut = 1.25f;
	
	public float timeFaceOut = 2.75f;
	
	private MeshRenderer meshRenderer;
	
	/// <summary>
	/// Static, so it is shared by every instance; OnEnable clears it and the cycle only continues
	/// while it stays false.
	/// </summary>
	public static bool catMoved = false;

	void OnEnable()
	{
		HelperHandAfk.catMoved = false;
		
		faceOut = false;		
	}
	
	// Use this for initialization
	void Start () 
	{	
		sprite = GetComponent<tk2dSprite>();
		
		meshRenderer = GetComponent<MeshRenderer>();
		
		StartCoroutine( TimeToShow( firstTimeShowHand ) );
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Checked every frame, so the hint stays hidden while paused or after the level ends, even
		// mid-cycle.
		if( Time.timeScale == 0 || GameManager.Instance.GameStats.EndLevel ) 
		{
			meshRenderer.enabled = false;	
			
			arrowHelper.SetActive( false );
		}
		
		if( faceOut ) 
		{
			// With speedFaceOut 1.25, alpha drops from 1 to 0 in 0.8 seconds.
			sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - ( Time.deltaTime * speedFaceOut ) );
			
			if( sprite.color.a <= 0 ) 
			{
				faceOut = false;
				
				// Resetting to opaque white makes the next show start fully visible.
				sprite.color = new Color( 1, 1, 1, 1 );
				
				meshRenderer.enabled = false;
				
				arrowHelper.SetActive( false );
				
				StartCoroutine( TimeToShow( timeShowHand ) );
			}
		}
	}
	
	IEnumerator TimeToShow( float time  )
	{
		yield return new WaitForSeconds( time );
			
		if( ! HelperHandAfk.catMoved ) 
		{
		
			if( Time.timeScale > 0 ) 
			{
			    if( ! GameManager.Instance.SetupInitLevel.tutorialMode  && Time.time > 0 )
			    {   
				    meshRenderer.enabled = true;
				    
				    arrowHelper.SetActive( true );
                }
			}
		
			animation.Play();
			
			StartCoroutine( TimeToFaceOut() );
		}
	}
	
	IEnumerator TimeToFaceOut()
	{
		yield return new WaitForSeconds( timeFaceOut );
		
		faceOut = true;
	}
}
