/*
 * Initializes the Facebook SDK on Awake and toggles login from a button. A successful login grants
 * a one-time 300-coin bonus, opens a friend invite request and refreshes the FacebookButton on the
 * same object. Responses are stored in ConsoleBase's lastResponse fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookInit : ConsoleBase {
	
	
	void Awake () {
		FB.Init(OnInitComplete, OnHideUnity, null);
	}
	
	void Start () {

	}

	void Update () {
	}
	
	/// <summary>
	/// Works as a toggle: when logged out it logs in asking for email and publish_actions,
	/// otherwise it logs out and refreshes the button at once.
	/// </summary>
	public void LoginFB () {
		
		if(!FB.IsLoggedIn){
			FB.Login("email, publish_actions", LoginCallBack);
		} else {
			FB.Logout();
			
			GetComponent<FacebookButton>().UpdateButton();
		}
		
    }
	
	private void OnInitComplete() {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

    }
	
	void OnHideUnity(bool isGameShown) {
        Debug.Log("Is game showing? " + isGameShown);
    }
	
	void LoginCallBack(FBResult result) {
    string msg;
    // A non-null error wins, and with no error the login state tells a cancel from a success.
    if (result.Error != null)
        msg = "Error Response:\n" + result.Error;
    else if (!FB.IsLoggedIn)
    {
        msg = "Login cancelled by Player";
    }
    else
    {
        msg = "Login was successful!";
		
		StartCoroutine( TimerFBInvite() );
    }
 
    Debug.Log(msg);
	}
	
	
	
	IEnumerator TimerFBInvite () {
		yield return new WaitForSeconds(0.2f);
		// The PlayerPrefs flag makes the 300 coins a one-time reward across logins.
		if(!PlayerPrefsManager.IsFBCoinsGave()){
			PlayerPrefsManager.AddCoins(300);
			PlayerPrefsManager.FBCoinsGave();
		}
		// SendMessage reaches CallFBInviteFriend on every component of this object, including this
		// one.
		SendMessage("CallFBInviteFriend");
		
		GetComponent<FacebookButton>().DesactiveBonusContainter();
			
		GetComponent<FacebookButton>().UpdateButton();
	}
	
	
	public void CallFBInviteFriend()
    {
        List<object> filters = null;
        string[] excludeIds = null;
        List<object> suggestedFriends = filters;
        string[] to = null;
        // All filter, exclusion and recipient arguments are null.
        FB.AppRequest(
            "Friend Cat is turning people into zombies! Check it out.",
            excludeIds,
            suggestedFriends,
			to,
			null,
			"",
			"Play Catbie with me!",
			
			callback: this.Callback
        );
    }


    protected void Callback(FBResult result)
    {
        lastResponseTexture = null;

        if (!String.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!String.IsNullOrEmpty(result.Text))
        {
            lastResponse = "Success Response:\n" + result.Text;
        }
        else if (result.Texture != null)
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response: texture\n";
        }
        else
        {
            lastResponse = "Empty Response\n";
        }
    }
}
