/*
 * Submits one score for the session's user, with country, free-form data, level, platform and nine
 * extra integer slots. ParseData returns true for any reply.
 */
using UnityEngine;
using System.Collections;

public class BackendHighscoreSave : IQuery<bool>
{
	private readonly string _sessionId;
	private readonly int _score;
	private readonly string _country;
	private readonly string _data;
	private readonly int _level;
	private readonly string _platform;
	private readonly int _value1;
	private readonly int _value2;
	private readonly int _value3;
	private readonly int _value4;
	private readonly int _value5;
	private readonly int _value6;
	private readonly int _value7;
	private readonly int _value8;
	private readonly int _value9;
	
	/// <summary>
	/// Unlike the list queries, every field is sent: empty strings and zeros go out as they are.
	/// level defaults to 1, not -1.
	/// </summary>
	public BackendHighscoreSave(string sessionId, int score, string country = "", string data = "", int level = 1, string platform = "", int value1 = 0, int value2 = 0, int value3 = 0, int value4 = 0, int value5 = 0, int value6 = 0, int value7 = 0, int value8 = 0, int value9 = 0)
	{
		_sessionId = sessionId;
		_country = country;
		_score = score;
		_data = data;
		_level = level;
		_platform = platform;
		_value1 = value1;
		_value2 = value2;
		_value3 = value3;
		_value4 = value4;
		_value5 = value5;
		_value6 = value6;
		_value7 = value7;
		_value8 = value8;
		_value9 = value9;
	}
	
	/// <summary>
	/// Returns true whatever the payload holds, including null.
	/// </summary>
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
			root.Add("method", "HighscoreSave");
			
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			
			// Each key is added exactly once, since Hashtable.Add throws on a duplicate key.
			data.Add("sessionId", _sessionId);
			data.Add("country", _country);
			data.Add("score", _score);
			data.Add("data", _data);
			data.Add("level", _level);
			data.Add("platform", _platform);
			data.Add("value1", _value1);
			data.Add("value2", _value2);
			data.Add("value3", _value3);
			data.Add("value4", _value4);
			data.Add("value5", _value5);
			data.Add("value6", _value6);
			data.Add("value7", _value7);
			data.Add("value8", _value8);
			data.Add("value9", _value9);
			
			return JSON.JsonEncode(root);
		}
	}
}
