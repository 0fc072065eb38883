using UnityEngine;

public class IngameBack : MonoBehaviour 
{
	public GameObject pausePanel;
	public GameObject losePanel;
	public GameObject winPanel;
	
	public PauseBotton pauseButton;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With any end or pause panel open, Escape leaves for level select; otherwise it toggles
		// pause through the button.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			
			if ( pausePanel.activeSelf || losePanel.activeSelf || winPanel.activeSelf ) {
				// Time is unfrozen before loading so the next scene does not start paused.
				Time.timeScale = 1;
				Application.LoadLevel("SelectLevel");			
			}else
				pauseButton.OnClick();
			
		}
	}
}
