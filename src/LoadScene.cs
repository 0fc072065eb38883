using UnityEngine;

public class LoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //Init the GameManager
        GameManager.Instance.InitScene();
        // The audio mute state is applied to the UI audio manager again whenever a scene starts.
        GameSettings.SetSoundEffecttk2d();
	}
	
	// Update is called once per frame
	void Update () {	}
}
