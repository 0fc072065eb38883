using UnityEngine;

public class BigButtonMainMenu : MonoBehaviour {
	public string NameScene;
	public GameObject loadingScreen;
    public CBStartLevel cbStartLevel;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Replays the idle loop once any clip ends.
		if(!animation.isPlaying){
			animation.Play("bigButtonLoop");
		}
	}
	
	void onBigButtonClick(){
		// Empty scene name: click does nothing.
		if(NameScene != ""){
			loadingScreen.SetActive(true);
			Application.LoadLevel(NameScene);
		}
	}
}
