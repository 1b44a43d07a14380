/*
 * Builds a request for the leaderboard window around the session's user across all players, given
 * counts before and after, plus optional filters, and parses the reply into BackendHighscoreVO
 * entries. It sends the same HighscoreGetUserlist method as the Facebook variant, but without the
 * facebookFriends key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackendHighscoreUserList : IQuery<List<BackendHighscoreVO>>
{
	private readonly string _sessionId;
	private readonly int _numUsersBefore;
	private readonly int _numUsersAfter;
	private readonly string _country;
	private readonly int _level;
	private readonly string _platform;
	private readonly string _dateFrom;
	private readonly string _dateTo;
	
	/// <summary>
	/// With the defaults, the window is five entries before the user and five after.
	/// </summary>
	public BackendHighscoreUserList(  string sessionId,
										int numUsersBefore = 5,
										int numUsersAfter = 5,
										string country = "",
										int level = -1,
										string platform = "",
										string dateFrom = "",
										string dateTo = "")
	{
		_sessionId = sessionId;
		_numUsersBefore = numUsersBefore;
		_numUsersAfter = numUsersAfter;
		_country = country;
		_level = level;
		_platform = platform;
		_dateFrom = dateFrom;
		_dateTo = dateTo;
	}
	
	public List<BackendHighscoreVO> ParseData(object data)
	{
		return BackendHighscoreVO.ListFromHash(data as ArrayList);
	}
	
	public string GetRawJSON 
	{ 
		get 
		{
			Hashtable root = new Hashtable();
			
			// Content
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			root.Add ("method", "HighscoreGetUserlist");
			data.Add ("sessionId", _sessionId);
			data.Add("numOfUsersBefore", _numUsersBefore);
			data.Add("numOfUsersAfter", _numUsersAfter);
			
			if (string.IsNullOrEmpty(_country) == false)
			{
				data.Add ("country", _country);
			}
			
			// Only -1 counts as no level; any other value, including 0, adds the level key.
			if (_level != -1)
			{
				data.Add ("level", _level);
			}
			
			if (string.IsNullOrEmpty(_platform) == false)
			{
				data.Add ("platform", _platform);
			}
			
			if (string.IsNullOrEmpty(_dateFrom) == false)
			{
				data.Add ("dateFrom", _dateFrom);
			}
			
			if (string.IsNullOrEmpty(_dateTo) == false)
			{
				data.Add ("dateTo", _dateTo);
			}
			
			return JSON.JsonEncode(root);
		}
	}
}
