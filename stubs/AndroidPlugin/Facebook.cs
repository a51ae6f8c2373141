// Plain stand-in for the Android plugin's Facebook service: login succeeds at once, posts are logged and kept.
using UnityEngine;

public class FBResult
{
	public string Text = "";
}

public class SPFacebook
{
	public bool IsInited { get; private set; }
	public bool IsLoggedIn { get; private set; }
	/// <summary>The fields of the last post.</summary>
	public string[] lastPost;

	public void Init() { IsInited = true; }
	public void Login(params string[] scopes) { IsLoggedIn = true; }

	public void Post(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string actionName, string actionLink, string reference)
	{
		lastPost = new[] { toId, link, linkName, linkCaption, linkDescription, picture, actionName, actionLink, reference };
		Debug.Log("Facebook post: " + linkDescription + " " + link + " " + picture);
	}
}
