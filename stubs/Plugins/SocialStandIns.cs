// Stand-in for the Facebook and Twitter SDKs: every call is logged and refused.
using UnityEngine;

/// <summary>
/// Each call logs, then calls done at once with false and a reason.
/// </summary>
public static class FacebookStandIn
{
	public static void Login(System.Action<bool, string> done)
	{
		Refuse("Facebook login", done);
	}

	public static void Post(string message, System.Action<bool, string> done)
	{
		Refuse("Facebook post: " + message, done);
	}

	internal static void Refuse(string call, System.Action<bool, string> done)
	{
		Debug.Log("Social stand-in refuses " + call);
		done(false, "not available in this build");
	}
}

public static class TwitterStandIn
{
	public static void Post(string message, System.Action<bool, string> done)
	{
		FacebookStandIn.Refuse("Twitter post: " + message, done);
	}
}
