using UnityEngine;

public class TimerController : MonoBehaviour 
{
	public tk2dTextMesh timerLable;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		timerLable.text = GameManager.Instance.GameStats.MinutesLeft +":"+ GameManager.Instance.GameStats.SecondsLeft.ToString("00") ;
		// Red is set once at ten seconds or less and is never reset here.
		if(GameManager.Instance.GameStats.MinutesLeft == 0 && GameManager.Instance.GameStats.SecondsLeft <= 10)
		{
			timerLable.color = new Color(1.0f,0.0f,0.0f);
		}
	}
}
