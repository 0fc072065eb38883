using UnityEngine;

/// <summary>
/// Level-page button; IncreaseLevels is passed unchanged to ManageLevelSelect.ChangeLevels, so its
/// sign and size decide the step.
/// </summary>
public class ButtonChangeLevels : MonoBehaviour {

	
	public ManageLevelSelect ManageLS;
	public int IncreaseLevels;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Not called from this class; the method name is how the click reaches it, so renaming it
	/// breaks the button.
	/// </summary>
	private void OnClick()
	{
		if(ManageLS != null)
		{
			ManageLS.ChangeLevels(IncreaseLevels);
		}
	}
}
