/*
 * Posts a Facebook feed story built from the public inspector fields and reports the outcome in
 * lastResponse, inherited from ConsoleBase. Feed is the public entry point, and the SDK later
 * calls Callback with the result.
 */
using UnityEngine;


using System;




using System.Collections.Generic;



using Facebook;



public class FacebookFeed : ConsoleBase

{

    #region Feed Dialog Properties

	
	public string FeedToId = "";
	public string FeedLink = "";
	public string FeedLinkName = "";
	public string FeedLinkCaption = "";
	public string FeedLinkDescription = "";
	public string FeedPicture = "";
	public string FeedMediaSource = "";
	public string FeedActionName = "";
	public string FeedActionLink = "";
	public string FeedReference = "";
	public bool IncludeFeedProperties = false;
	/// <summary>
	/// Sent only when IncludeFeedProperties is true; nothing in this class adds entries to it.
	/// </summary>
	private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();



    #endregion



	public void Feed () {
	
		CallFBFeed();
	
	}





    #region FB.Feed
    private void CallFBFeed()
    {
        Dictionary<string, string[]> feedProperties = null;
        // Otherwise properties is passed as null.
        if (this.IncludeFeedProperties)
        {
           feedProperties = this.FeedProperties;
        }
		
		FB.Feed(
            toId: this.FeedToId,
            link: this.FeedLink,
            linkName: this.FeedLinkName,
            linkCaption: this.FeedLinkCaption,
            linkDescription: this.FeedLinkDescription,
            picture: this.FeedPicture,
            mediaSource: this.FeedMediaSource,
            actionName: this.FeedActionName,
            actionLink: this.FeedActionLink,
            reference: this.FeedReference,
            properties: feedProperties,
			
            callback: this.Callback
        );
    }

    #endregion



    protected void Callback(FBResult result)
    {
        Texture2D tex = null;

        // Checks error, then text, then texture, and the first one present sets the message; a
        // result with none of them is reported as empty.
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
            tex = result.Texture;
            lastResponse = "Success Response: texture\n";
        }
        else
        {
            lastResponse = "Empty Response\n";
        }
    }
}
