using UnityEngine;
using System.Collections;

public class BackendUserCreate : IQuery<Hashtable>
{
	private readonly string _email;
	private readonly string _username;
	private readonly string _password;
	private readonly bool _newsletter;
	
	public BackendUserCreate(string email, string username, string password, bool newsletter)
	{
		_email = email;
		_username = username;
		_password = password;
		_newsletter = newsletter;
	}
	
	/// <summary>
	/// The data holds the new account's sessionId and uid.
	/// </summary>
	public Hashtable ParseData(object data)
	{
		return data as Hashtable;
	}
	
	public string GetRawJSON 
	{ 
		get 
		{
			Hashtable root = new Hashtable();
			
			// Content
			root.Add("method", "UserCreate");
			
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			// The same value/type pair as UserLostPassword; type 1 is LoginType.Email.
			data.Add("value", _email);
			data.Add("type", (int)Backend.LoginType.Email);
			data.Add("username", _username);
			data.Add("password", _password);
			data.Add("newsletter", _newsletter);
			
			return JSON.JsonEncode(root);
		}
	}
}
