/*
 * Signs the player in with an e-mail login, a new e-mail account or a Facebook token, and every
 * path ends in SignIn. SignIn sends the query to Backend and, when the answer carries a sessionId,
 * stores session, uid and login type in PlayerPrefs before calling back. The getters read
 * PlayerPrefs on every call, so they always reflect the last successful sign-in. One shared
 * instance is created on first use.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The player's account. Session, uid and login type live in PlayerPrefs, so a sign-in outlasts a
/// restart. Load's spinner shows while a request to the server runs.
/// </summary>
public class User
{
	public delegate void OnUserDelegate(bool success);
	
	private const string SESSION_KEY = "UserSession";
	private const string UID_KEY = "UserUID";
	private const string LOGIN_TYPE_KEY = "UserLoginType";
	
	private static User mInstance;
	
	public static User Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new User();
			}
			return mInstance;
		}
	}
	
	public string Session
	{
		get { return PlayerPrefs.GetString(SESSION_KEY, ""); }
	}
	
	public string uid
	{
		get { return PlayerPrefs.GetString(UID_KEY, ""); }
	}
	
	public bool IsLoggedIn
	{
		get { return !string.IsNullOrEmpty(Session); }
	}
	
	public bool IsLoggedInWithFacebook
	{
		// An unset login type reads as 0.
		get { return IsLoggedIn && PlayerPrefs.GetInt(LOGIN_TYPE_KEY, 0) == (int)Backend.LoginType.Facebook; }
	}
	
	public void CreateUsingEmail(string email, string username, string password, bool newsletter, OnUserDelegate callback)
	{
		SignIn(new BackendUserCreate(email, username, password, newsletter), Backend.LoginType.Email, callback);
	}
	
	public void SignInUsingEmail(string email, string password, OnUserDelegate callback)
	{
		SignIn(new BackendUserLogin(Backend.LoginType.Email, email, password), Backend.LoginType.Email, callback);
	}
	
	/// <summary>
	/// Facebook's own login comes first; its token then signs in with the server.
	/// </summary>
	public void CreateUsingFacebook(OnUserDelegate callback)
	{
		FacebookStandIn.Login(delegate(bool success, string tokenOrReason)
		{
			if (success)
			{
				SignIn(new BackendUserLogin(Backend.LoginType.Facebook, tokenOrReason), Backend.LoginType.Facebook, callback);
			}
			else
			{
				Debug.Log("User.CreateUsingFacebook: " + tokenOrReason);
				callback(false);
			}
		});
	}
	
	private void SignIn(IQuery<Hashtable> query, Backend.LoginType type, OnUserDelegate callback)
	{
		Load.ShowSpinner();
		Backend.Instance.Request<Hashtable>(query, delegate(Hashtable result)
		{
			Load.HideSpinner();
			// A reply without a sessionId counts as failure and leaves the stored sign-in
			// untouched. A null uid is stored as an empty string, since Convert.ToString gives ""
			// for null.
			bool success = result != null && result["sessionId"] != null;
			if (success)
			{
				PlayerPrefs.SetString(SESSION_KEY, result["sessionId"].ToString());
				PlayerPrefs.SetString(UID_KEY, System.Convert.ToString(result["uid"]));
				PlayerPrefs.SetInt(LOGIN_TYPE_KEY, (int)type);
			}
			callback(success);
		}, delegate(ErrorId errorId, string errorMessage, IQuery<Hashtable> failed)
		{
			// The spinner is hidden on both answer paths, so every ShowSpinner gets its
			// HideSpinner.
			Load.HideSpinner();
			Debug.Log("User.SignIn failed: " + errorId + ", " + errorMessage);
			callback(false);
		}, false);
	}
}
