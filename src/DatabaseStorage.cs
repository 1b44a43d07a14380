using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Sends queries to the backend, encrypted, and keeps the JSON of failed ones to send again with
/// the next request.
/// </summary>
public class DatabaseStorage
{
	private const string CACHED_QUERIES_KEY = "DatabaseStorage.CachedQueries";
	
	private List<string> mFailedQueries = new List<string>();
	
	private class Reply
	{
		public bool answered;
		public ErrorId errorId;
		public string errorMessage;
		public object data;
	}
	
	/// <summary>
	/// Saved queries go first, each dropped once the server answers it; after the first that gets
	/// no answer the rest are kept without trying. Then the query itself is sent.
	/// </summary>
	public IEnumerator PerformQuery<T>(string url, IQuery<T> query, TemplateDelegate<T> onDone, ErrorDelegate<T> onError, float timeout, bool saveOnFail)
	{
		List<string> saved = mFailedQueries;
		mFailedQueries = new List<string>();
		bool reachable = true;
		foreach (string savedJSON in saved)
		{
			if (reachable)
			{
				Reply savedReply = new Reply();
				yield return Backend.Instance.StartCoroutine(Post(url, savedJSON, timeout, savedReply));
				reachable = savedReply.answered;
			}
			if (!reachable)
			{
				mFailedQueries.Add(savedJSON);
			}
		}
		
		string json = query.GetRawJSON;
		if (string.IsNullOrEmpty(json))
		{
			if (onDone != null)
			{
				onDone(query.ParseData(null));
			}
			yield break;
		}
		
		Reply reply = new Reply();
		yield return Backend.Instance.StartCoroutine(Post(url, json, timeout, reply));
		if (reply.errorMessage == null)
		{
			if (onDone != null)
			{
				onDone(query.ParseData(reply.data));
			}
			yield break;
		}
		
		Debug.Log("DatabaseStorage.PerformQuery: " + reply.errorId + ", " + reply.errorMessage);
		if (saveOnFail)
		{
			SaveFailedQuery(json);
		}
		if (onError != null)
		{
			onError(reply.errorId, reply.errorMessage, query);
		}
	}
	
	/// <summary>
	/// The answer is encrypted JSON: status "ok" with data, or an error message.
	/// </summary>
	private IEnumerator Post(string url, string json, float timeout, Reply reply)
	{
		HelloEncryption encryption = Backend.Instance._helloEncryption;
		WWW www = new WWW(url, Encoding.ASCII.GetBytes(encryption.Encrypt(json)));
		float start = Time.realtimeSinceStartup;
		while (!www.isDone)
		{
			if (Time.realtimeSinceStartup - start > timeout)
			{
				reply.errorId = ErrorId.Timeout;
				reply.errorMessage = "No answer within " + timeout + " s";
				yield break;
			}
			yield return null;
		}
		
		if (!string.IsNullOrEmpty(www.error))
		{
			reply.errorId = ErrorId.ConnectionFailed;
			reply.errorMessage = www.error;
			yield break;
		}
		
		reply.answered = true;
		Hashtable answer = JSON.JsonDecode(encryption.Decrypt(www.text)) as Hashtable;
		if (answer == null)
		{
			reply.errorId = ErrorId.InvalidResponse;
			reply.errorMessage = "Unreadable answer";
		}
		else if ((answer["status"] as string) != "ok")
		{
			reply.errorId = ErrorId.ServerError;
			reply.errorMessage = System.Convert.ToString(answer["message"]);
		}
		else
		{
			reply.data = answer["data"];
		}
	}
	
	public void SaveFailedQuery(string json)
	{
		mFailedQueries.Add(json);
	}
	
	public void LoadCachedQueries()
	{
		ArrayList saved = JSON.JsonDecode(PlayerPrefs.GetString(CACHED_QUERIES_KEY, "[]")) as ArrayList;
		if (saved != null)
		{
			foreach (object json in saved)
			{
				mFailedQueries.Add(json as string);
			}
		}
	}
	
	public void SaveCachedQueries()
	{
		PlayerPrefs.SetString(CACHED_QUERIES_KEY, JSON.JsonEncode(new ArrayList(mFailedQueries)));
		PlayerPrefs.Save();
	}
}
