/*
 * A skin button that slides toward minX when its index is the active "baseCat" skin, and toward
 * maxX otherwise. Start shows the button only if its skin is unlocked; indexes 0 and 1 both check
 * BLACK_CAT, and other indexes keep their current active state. Clicks pass the index to
 * SkinPanelController.UpdateSkinButton.
 */
using UnityEngine;

public class SkinButton : MonoBehaviour {
	public SkinPanelController skinPanel;
	public int index = 0;
	Transform transform;
	public float minX = -2.75f;
	public float maxX = 27f;
	int dir = 1;
	float speed = 100f;
	bool activedSkin = false;
	
	void Start () {
		transform = GetComponent<Transform>();
		if(index == PlayerPrefsManager.GetSkinActive("baseCat")){
			activedSkin = true;
			dir = -1;
		}
		else{
			activedSkin = false;
			dir = 1;
		}
		SetActivationState(activedSkin);
		switch (index){
			case 0:
				if(PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BLACK_CAT) > 0)
					gameObject.SetActive(true);
				else
					gameObject.SetActive(false);
				break;
			case 1:
				if(PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BLACK_CAT) > 0)
					gameObject.SetActive(true);
				else
					gameObject.SetActive(false);
				break;
			case 2:
				if(PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.MAGIC_CAT) > 0)
					gameObject.SetActive(true);
				else
					gameObject.SetActive(false);
				break;
			case 3:
				if(PlayerPrefsManager.IsSkinUnlock(CatSkinController.SkinType.BAT_CAT) > 0)
					gameObject.SetActive(true);
				else
					gameObject.SetActive(false);
				break;
		}
	}
	
	void Update () {
		// The bounds are checked against localPosition, but the move is applied to world position.
		// Unscaled time keeps the button moving when Time.timeScale is 0, at 100 units per second,
		// so about 1.7 units per frame at 60 fps.
		if((dir < 0 && minX < transform.localPosition.x) || (0 < dir && transform.localPosition.x < maxX))
			transform.position += Vector3.right * dir * speed * Time.unscaledDeltaTime;
	}

	//BUTTON LOGIC
	public void OnSkinButtonClick(){
		skinPanel.UpdateSkinButton(index);
	}
	public void SetActivationState(bool activation){
		activedSkin = activation;
		if(activedSkin == true)
			dir = -1;
		else
			dir = 1;
	}
}
