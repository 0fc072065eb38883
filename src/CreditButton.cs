using UnityEngine;

/// <summary>
/// Opens the credits panel when the button message arrives.
/// </summary>
public class CreditButton : MonoBehaviour 
{
	public GameObject CreditPanel;
	// Use this for initialization
	void Start () 
	{
	}
	// Update is called once per frame
	void Update () 
	{

	}

	void OnCreditButtonClick()
	{
		CreditPanel.SetActive(true);
	}
}
