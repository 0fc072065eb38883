using UnityEngine;

public class FacebookInvite : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Friend invites are sent from FacebookInit.CallFBInviteFriend.
	/// </summary>
	public void InviteFriend () {
		
	}
}
