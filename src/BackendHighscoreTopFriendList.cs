/*
 * Builds a request for the top entries among the session user's friends, with an entry count and
 * optional filters, and parses the reply into BackendHighscoreVO entries. It asks for a fixed
 * number of top entries, whereas the friend-window query asks for entries before and after the
 * user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackendHighscoreTopFriendList : IQuery<List<BackendHighscoreVO>>
{
	private readonly string _sessionId;
	private readonly int _numUsers;
	private readonly string _country;
	private readonly int _level;
	private readonly string _platform;
	private readonly string _dateFrom;
	private readonly string _dateTo;
	
	/// <summary>
	/// numUsers defaults to 10; empty string filters and level -1 are left out of the request.
	/// </summary>
	public BackendHighscoreTopFriendList(string sessionId,
										int numUsers = 10,
										string country = "",
										int level = -1,
										string platform = "",
										string dateFrom = "",
										string dateTo = "")
	{
		_sessionId = sessionId;
		_numUsers = numUsers;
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
			root.Add ("method", "HighscoreGetFriendsToplist");
			data.Add ("sessionId", _sessionId);
			
			// numOfUsers is always sent, even when it is zero or negative.
			data.Add("numOfUsers", _numUsers);
			
			if (string.IsNullOrEmpty(_country) == false)
			{
				data.Add ("country", _country);
			}
			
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
