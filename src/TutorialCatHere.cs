/*
 * Hides its object once the campaign machine's indexColumnCat drops below zero.
 */
using UnityEngine;

public class TutorialCatHere : MonoBehaviour {

	public int countCatToHide = 2;

	void Update () {
		if(CatMachineControllerCampaign.Instance.indexColumnCat < 0){
			gameObject.SetActive(false);
		}
	}

	public static void NextCat(){
	}
}
