/*
 * Animates the tutorial hand that demonstrates a drag. ActiveHand aims the hand at a world target
 * converted into GUI camera space; after 0.8 s it starts moving and presses the current cat. On
 * arrival it fades out, advances the TutorialManager state, resets the cat and deactivates itself.
 * currentDroppableCat must be set before ActiveHand is called, because both the coroutine and
 * Reset use it.
 */
using UnityEngine;
using System.Collections;

public class TutorialHand : MonoBehaviour {

	public float speed = 2.0f;

	private Transform target;
	private Vector3 targetPosition;
	public TutorialManager tutorialManager;
	private float initialDistance;
	private Vector3 initialPosition;
	private bool handActive = false;

	public tk2dSprite handSprite;
	public MeshRenderer rendererHand;
	public float speedFaceOut = 1.5f;
	private bool firstTime = true;

	[System.NonSerialized]
	public DroppableBaseCat currentDroppableCat;

	void Start () {
		initialPosition = transform.position;
		rendererHand = handSprite.GetComponent<MeshRenderer>();
	}

	void Update () {
		// This runs on the first Update rather than in Start so the hand begins at the machine's
		// drag point, which every Reset returns it to.
		if(firstTime){
			firstTime = false;
			transform.position = CatMachineControllerCampaign.Instance.dragPoint.position;
			initialPosition = transform.position;
		}

		// Only the rendering is hidden while the game is paused or the level has ended; the
		// movement code below still runs.
		if(Time.timeScale == 0 || GameManager.Instance.GameStats.EndLevel){
			rendererHand.enabled = false;
		}else{
			rendererHand.enabled = true;
		}

		if(handActive){
			float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(targetPosition.x, targetPosition.y));
			// The Lerp factor scales with initialDistance / distance, so at halfway the hand moves
			// twice as fast. Within 10 units it stops moving and fades at speedFaceOut alpha per
			// second.
			if(10 < distance) {
				transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * speed * (initialDistance / distance));
			}else{
				handSprite.color = new Color(handSprite.color.r, handSprite.color.g, handSprite.color.b, handSprite.color.a - Time.deltaTime * speedFaceOut);
				if(handSprite.color.a <= 0){
					Reset();
				}
			}
		}
	}

	private void Reset(){
		tutorialManager.NextState();
		handActive = false;
		transform.position = initialPosition;
		currentDroppableCat.Reset();
		gameObject.SetActive(false);
	}

	public void ActiveHand(Transform target){
		this.target = target;
		rendererHand.enabled = true;
		StartCoroutine(TimerActive());
		
		handSprite.color = new Color(1f, 1f, 1f, 1f);
		handSprite.animation.Play();
		Vector3 targetPos = Camera.main.WorldToScreenPoint(target.position);
		targetPosition = GUICamera.instanceCamera.ScreenToWorldPoint(targetPos);
		// Measured before any movement, so it holds the full travel length in x and y.
		initialDistance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(targetPosition.x, targetPosition.y));
	}

	private IEnumerator TimerActive(){
		// handActive stays false during this delay, so the hand waits in place before it starts
		// moving.
		yield return new WaitForSeconds(0.8f);
		handActive = true;
		currentDroppableCat.OnDown();
	}
}
