/*
 * Builds a contest-list leaderboard request that needs no session, with an entry count and
 * optional country, level, platform and date-range filters, and parses the reply into
 * BackendHighscoreVO entries. GetRawJSON builds a new hashtable on every read, so encoding the
 * same query twice gives the same request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackendHighscoreContestList : IQuery<List<BackendHighscoreVO>>
{
	private readonly int _numUsers;
	private readonly string _country;
	private readonly int _level;
	private readonly string _platform;
	private readonly string _dateFrom;
	private readonly string _dateTo;
	
	/// <summary>
	/// An empty string, or level -1, means the filter is not set, and its key is left out of data.
	/// </summary>
	public BackendHighscoreContestList( int numUsers = 10, 
										string country = "", 
										int level = -1, 
										string platform = "", 
										string dateFrom = "", 
										string dateTo = "")
	{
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
			Hashtable data = new Hashtable();
			root.Add ("data", data);
			root.Add ("method", "HighscoreGetContestlistNoSession");
			// numOfUsers is always sent; it defaults to 10.
			data.Add ("numOfUsers", _numUsers);
			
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
