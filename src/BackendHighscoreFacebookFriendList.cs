/*
 * Builds a leaderboard-window request around the session's user together with a list of Facebook
 * friends, with entries before and after the user and optional filters, and parses the reply into
 * BackendHighscoreVO entries. It uses the same HighscoreGetUserlist method as
 * BackendHighscoreUserList; the only difference in the request is the facebookFriends key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackendHighscoreFacebookFriendList : IQuery<List<BackendHighscoreVO>>
{
	private readonly string _sessionId;
	private readonly int _numUsersBefore;
	private readonly int _numUsersAfter;
	private readonly string _facebookFriends;
	private readonly string _country;
	private readonly int _level;
	private readonly string _platform;
	private readonly string _dateFrom;
	private readonly string _dateTo;
	
	/// <summary>
	/// facebookFriends is one string and is passed on exactly as given.
	/// </summary>
	public BackendHighscoreFacebookFriendList(  string sessionId,
												int numUsersBefore = 5,
												int numUsersAfter = 5,
												string facebookFriends = "",
												string country = "",
												int level = -1,
												string platform = "",
												string dateFrom = "",
												string dateTo = "")
	{
		_sessionId = sessionId;
		_numUsersBefore = numUsersBefore;
		_numUsersAfter = numUsersAfter;
		_facebookFriends = facebookFriends;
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
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			root.Add ("method", "HighscoreGetUserlist");
			data.Add ("sessionId", _sessionId);
			data.Add ("numOfUsersBefore", _numUsersBefore);
			data.Add ("numOfUsersAfter", _numUsersAfter);
			// Unlike the optional filters, facebookFriends is sent even when it is empty.
			data.Add ("facebookFriends", _facebookFriends);
			
			if (string.IsNullOrEmpty(_country) == false)
			{
				data.Add ("country", _country);
			}
			
			// Only -1 counts as no level; 0 and every other value are sent.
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
