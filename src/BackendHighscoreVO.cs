using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One row of a highscore list as the server sends it.
/// </summary>
public class BackendHighscoreVO
{
	public int position;
	public string firstname;
	public string lastname;
	public int score;
	public string userUID;
	public string facebookID;
	
	/// <summary>
	/// Rows that are not hashtables are skipped; a null list gives an empty list.
	/// </summary>
	public static List<BackendHighscoreVO> ListFromHash(ArrayList list)
	{
		List<BackendHighscoreVO> result = new List<BackendHighscoreVO>();
		if (list == null)
		{
			return result;
		}
		
		foreach (object item in list)
		{
			Hashtable row = item as Hashtable;
			if (row == null)
			{
				continue;
			}
			
			BackendHighscoreVO vo = new BackendHighscoreVO();
			vo.position = System.Convert.ToInt32(row["position"]);
			vo.firstname = System.Convert.ToString(row["firstname"]);
			vo.lastname = System.Convert.ToString(row["lastname"]);
			vo.score = System.Convert.ToInt32(row["score"]);
			vo.userUID = System.Convert.ToString(row["userUID"]);
			vo.facebookID = System.Convert.ToString(row["facebookID"]);
			result.Add(vo);
		}
		return result;
	}
}
