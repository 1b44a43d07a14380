/*
 * Requests a lost-password action for an email address, always sending the Email login type;
 * ParseData reports success for any reply.
 */
using UnityEngine;
using System.Collections;

public class BackendForgotPassword : IQuery<bool>
{
	private readonly string _email;
	
	public BackendForgotPassword(string email)
	{
		_email = email;
	}
	
	public bool ParseData(object data)
	{
		return true;
	}
	
	public string GetRawJSON 
	{ 
		get 
		{
			Hashtable root = new Hashtable();
			
			// Content
			root.Add("method", "UserLostPassword");
			
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			data.Add("value", _email);
			data.Add("type", (int)Backend.LoginType.Email);
			
			return JSON.JsonEncode(root);
		}
	}
}
