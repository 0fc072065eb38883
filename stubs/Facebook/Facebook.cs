// Stand-in for the Facebook SDK for Unity (a sign-in and sharing service). Nothing goes over the
// network: FB answers every call at once, and a result's Text is the JSON of what was sent.
// FB, FBResult, the delegates and ConsoleBase are in the global namespace, as the scripts use them.
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

namespace Facebook.MiniJSON
{
	// Stand-in for the SDK's MiniJSON: hands on to System.Text.Json.
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return System.Text.Json.JsonSerializer.Serialize(obj);
		}
	}
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

// Stand-in for the SDK's FBResult: the answer to a call.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
}

// Stand-in for the SDK's FB: a signed-out user who signs in as soon as Login is called.
public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null)
			onInitComplete();
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		Answer(callback, new Dictionary<string, object> { { "scope", scope } });
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null,
		string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
		FacebookDelegate callback = null)
	{
		Answer(callback, new Dictionary<string, object> {
			{ "message", message }, { "to", to }, { "filters", filters }, { "excludeIds", excludeIds },
			{ "maxRecipients", maxRecipients }, { "data", data }, { "title", title } });
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		Answer(callback, new Dictionary<string, object> {
			{ "toId", toId }, { "link", link }, { "linkName", linkName }, { "linkCaption", linkCaption },
			{ "linkDescription", linkDescription }, { "picture", picture }, { "mediaSource", mediaSource },
			{ "actionName", actionName }, { "actionLink", actionLink }, { "reference", reference },
			{ "properties", properties } });
	}

	static void Answer(FacebookDelegate callback, Dictionary<string, object> sent)
	{
		if (callback != null)
			callback(new FBResult(Json.Serialize(sent)));
	}
}

// Stand-in for the SDK examples' ConsoleBase: keeps the last response of a call.
public class ConsoleBase : MonoBehaviour
{
	public string lastResponse = "";
	public Texture2D lastResponseTexture;
}
