using UnityEngine;
using System.Collections;

public class BackendUserLogin : IQuery<Hashtable>
{
	private readonly Backend.LoginType _type;
	private readonly string _value;
	private readonly string _password;
	
	/// <summary>
	/// value is the e-mail for LoginType.Email, the access token for LoginType.Facebook.
	/// </summary>
	public BackendUserLogin(Backend.LoginType type, string value, string password = "")
	{
		_type = type;
		_value = value;
		_password = password;
	}
	
	/// <summary>
	/// The data holds the sessionId and uid of the account.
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
			root.Add("method", "UserLogin");
			
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			data.Add("value", _value);
			data.Add("type", (int)_type);
			data.Add("password", _password);
			
			return JSON.JsonEncode(root);
		}
	}
}
