/*
 * Keeps the active cat skin in step with four skin buttons and an arrow that points at the active
 * one. Start reads the saved skin index and the arrow's target height. Update snaps the arrow
 * there on the first frame and then slides it. UpdateSkinButton saves a new choice and refreshes
 * the buttons, which moves the target.
 */
using UnityEngine;

public class SkinPanelController : MonoBehaviour {

	public SkinButton[] skinButton;
	public Transform arrowSkin;
	public int indexActivedSkin = 0;
	private float targetY = 0f;
	private bool firstTime = true;

	// Use this for initialization
	void Start () 
	{
		indexActivedSkin = PlayerPrefsManager.GetSkinActive("baseCat");
		// Only a saved index from 0 to 3 sets a target; any other value leaves targetY at 0.
		for(int i = 0; i < 4; i++)
		{
			if(i == indexActivedSkin)
			{
				targetY = skinButton[i].transform.position.y;
				break;
			}
		}
		// The arrow's first child is shown only when the black cat unlock check returns a positive
		// value.
		if(0 < PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BLACK_CAT))
		{
			arrowSkin.GetChild(0).gameObject.SetActive(true);
		}
		else{
			arrowSkin.GetChild(0).gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(firstTime)
		{
			// Snapping on the first Update places the arrow at the active button at once instead
			// of sliding it there from its scene position.
			firstTime = false;
			arrowSkin.position = new Vector3(arrowSkin.position.x,targetY,arrowSkin.position.z);
		}
		// The arrow moves 500 units a second and never steps past the target, so it stops within
		// the 5-unit dead zone whatever the frame rate.
		if(5.0f < Mathf.Abs(targetY - arrowSkin.position.y))
		{
			if(targetY < arrowSkin.position.y)
				arrowSkin.position += Vector3.down *Mathf.Min(Time.unscaledDeltaTime * 500, arrowSkin.position.y - targetY);
			else
				arrowSkin.position += Vector3.up*Mathf.Min(Time.unscaledDeltaTime * 500, targetY - arrowSkin.position.y);
		}
	}
	public void UpdateSkinButton(int newIndex)
	{

		// Choosing the skin that is already active does nothing. Indices 0 to 3 map in order to
		// the none, black, magic and bat skins; any other value changes the index without saving a
		// skin.
		if(indexActivedSkin != newIndex)
		{
			indexActivedSkin = newIndex;
			switch (indexActivedSkin)
			{
				case 0:
					PlayerPrefsManager.ActiveSkin("baseCat",CatSkinController.SkinType.NONE);
					break;
				case 1:
					PlayerPrefsManager.ActiveSkin("baseCat",CatSkinController.SkinType.BLACK_CAT);
					break;
				case 2:
					PlayerPrefsManager.ActiveSkin("baseCat",CatSkinController.SkinType.MAGIC_CAT);
					break;
				case 3:
					PlayerPrefsManager.ActiveSkin("baseCat",CatSkinController.SkinType.BAT_CAT);
					break;
			}
			UpdateButtons();
		}
	}
	private void UpdateButtons()
	{
		for(int i = 0; i < 4; i++) 
		{
			if(i == indexActivedSkin)
			{
				skinButton[i].SetActivationState(true);
				// Moving targetY makes Update slide the arrow to the newly active button.
				targetY = skinButton[i].transform.position.y;
			}
			else
				skinButton[i].SetActivationState(false);
		}
	}
}
