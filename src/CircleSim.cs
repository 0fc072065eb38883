/*
 * Shows a tutorial help marker: ActiveHelp turns an integer index into one of three tints and icon
 * sprites, then switches both circles on. The object deactivates itself whenever tutorial mode is
 * off.
 */
using UnityEngine;

public class CircleSim : MonoBehaviour {

	public GameObject baseCircle, iconCircle;
	public tk2dSprite spriteBaseCircle, spriteIconCircle, spriteIcon;
	public Color infectedByCat, infectedByZombie, infectedByScary;

	public enum Type{CAT, ZOMBIE, SCARY}
	public Type type;
	private Transform target;
	private Transform transform;

	private bool actived = false;

	// Use this for initialization
	void Start () {
		transform = GetComponent<Transform>();
	}

	private void Initialize(){
		// The cast in ActiveHelp maps 0 to CAT, 1 to ZOMBIE and 2 to SCARY; any other index
		// matches no case, so the sprites keep their previous colors and icon.
		switch(type){
			case Type.CAT:
				spriteBaseCircle.color = infectedByCat;
				spriteIconCircle.color = infectedByCat;
				spriteIcon.SetSprite("tutorial_zhead");
				break;
			case Type.ZOMBIE:
				spriteBaseCircle.color = infectedByZombie;
				spriteIconCircle.color = infectedByZombie;
				spriteIcon.SetSprite("tutorial_head");
				break;
			case Type.SCARY:
				spriteBaseCircle.color = infectedByScary;
				spriteIconCircle.color = infectedByScary;
				spriteIcon.SetSprite("tutorial_scaryHead");
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so turning tutorial mode off partway through a level hides the
		// marker at once.
		if(!GameManager.Instance.SetupInitLevel.tutorialMode){
			gameObject.SetActive(false);
		}
	}

	public void ActiveHelp(Transform target, int indexType){
		this.target = target;
		type = (Type) indexType;
		Initialize();
		baseCircle.SetActive(true);
		iconCircle.SetActive(true);
	}
}
