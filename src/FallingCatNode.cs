/*
 * Animates one falling cat icon in the drop preview. Each frame it copies speed and limits from
 * its HelperFallingCat, falls and pulses in scale, fades near the visible limit, and is moved back
 * above the last node once it drops below limitPosY. It is drawn only in help or tutorial mode
 * while a cat other than LOVE or BOMB is being dragged. Initialize must run before the first
 * Update, because Update uses the cached sprite and transform.
 */
using UnityEngine;

public class FallingCatNode : MonoBehaviour {

	[System.NonSerialized]
	private Transform transform;
	[System.NonSerialized]
	public HelperFallingCat helperFallingCat;

	[System.NonSerialized]
	public float currentSize = 1f;
	[System.NonSerialized]
	public float minSize = 0.7f;
	[System.NonSerialized]
	public int sizeDir = 1;
	[System.NonSerialized]
	public float speed = 100;
	[System.NonSerialized]
	public float limitPosY = 0f;
	public float limitVisibleY = 30f;

	private tk2dSprite sprite;

	public void Initialize(){
		sprite = GetComponent<tk2dSprite>();
		transform = GetComponent<Transform>();
		// Applies the starting size that HelperFallingCat set before this call; for example, 0.7
		// gives a scale of (0.7, 0.7, 0.7).
		transform.localScale = new Vector3(1f, 1f, 1f) * currentSize;
	}

	// Update is called once per frame
	void Update () {
		speed = helperFallingCat.speed;

		if((GameManager.Instance.SetupInitLevel.helpMode || GameManager.Instance.SetupInitLevel.tutorialMode) && (DroppableBaseCat.IS_DRAGGING && DroppableBaseCat.typeCatOnMachine != DroppableBaseCat.TypeCat.LOVE) && DroppableBaseCat.typeCatOnMachine != DroppableBaseCat.TypeCat.BOMB){
			renderer.enabled = true;
			limitPosY = helperFallingCat.limitPosY;
			limitVisibleY = helperFallingCat.limitVisibleY;
			if(helperFallingCat.hitSim){
				sprite.SetSprite("tutorial_hit");
			}else{
				sprite.SetSprite("tutorial_catFalling");
			}
			
			// Below limitPosY the node turns opaque white and jumps one offsetY above the current
			// last node, which makes the column an endless loop.
			if(transform.position.y < limitPosY){
				sprite.color = Color.white;
				helperFallingCat.GoLastPosition(transform);
			}

			if(transform.position.y < limitVisibleY){
				// Below limitVisibleY the alpha drops by 4 per second, and it goes straight to 0
				// once the node is 20 units under the limit; above the limit it is reset to 1. At
				// 60 fps a fade from 1 to 0 takes about 15 frames.
				if(transform.position.y < limitVisibleY - 20f){
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
				}else{
					sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - Time.deltaTime * 4);
				}
			}else{
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
			}

			LoopMove();
			LoopSize();
		}else{
			renderer.enabled = false;
		}
	}

	/// <summary>
	/// Scale x and y change by 1 per second, growing until they reach 1 and then shrinking until
	/// they reach minSize; z stays unchanged. Going from 0.7 back to 1 takes about 0.3 s.
	/// </summary>
	private void LoopSize(){
		currentSize = transform.localScale.x;
		if(0 < sizeDir){
			if(currentSize < 1){
				transform.localScale += Vector3.up * Time.deltaTime + Vector3.right * Time.deltaTime;
			}else{
				sizeDir = -1;
			}
		}else{
			if(minSize < currentSize){
				transform.localScale -= Vector3.up * Time.deltaTime + Vector3.right * Time.deltaTime;
			}else{
				sizeDir = 1;
			}
		}
	}

	private void LoopMove(){
		// Speed is in units per second and is copied from the helper at the start of each Update.
		transform.position -= Vector3.up * speed * Time.deltaTime;
	}
}
