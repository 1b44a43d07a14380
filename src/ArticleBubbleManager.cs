/*
 * Loads article data from a URL, turns each entry into a numbered info record and spawns one
 * bubble marker per record from a prefab. A static instance set in Awake fronts the work:
 * LoadBatch starts the LoadJSON coroutine, which parses the reply, builds the infos, instantiates
 * the markers, stores them for ArticleBoubles and calls the optional delegate. The template is
 * loaded in Start, so a batch must be loaded after Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArticleBubbleManager : MonoBehaviour
{

    public static ArticleBubbleManager mInstance;

    ArticleBubbleMarker mArticleBubbleTemplate = null;

	List<ArticleBubbleMarker> mArticleBubbles = null;
	
	public delegate void OnLoadBatchDelegate(List<ArticleBubbleMarker> articleBubbles);

	/// <summary>
	/// A second instance logs an error but still replaces the first, so the latest one wins.
	/// </summary>
	void Awake()
	{
		if(mInstance != null)
		{
			Debug.LogError("ArcticleBoubleManager: Only one instance allowed!");
		}
		mInstance = this;
	}

	// Use this for initialization
	void Start () {

		mArticleBubbleTemplate = (Resources.Load(DataFactory.ARTICLE_PREFAB_NAME) as GameObject).GetComponent<ArticleBubbleMarker> ();
        
    }

    IEnumerator LoadJSON(OnLoadBatchDelegate onLoadBatchDelegate)
	{
		WWW www = new WWW(DataFactory.ARTICLE_INFO_URL);
        yield return www;

        Hashtable json;
		if(string.IsNullOrEmpty(www.error))
		{

			json = JSON.JsonDecode(www.text) as Hashtable;
		}
		else
		{
			Debug.LogError("ArticleBoubleManager.LoadJSON: something went wrong when loading article info!");
			// Falls back to an empty article list so the rest of the load still runs and the
			// delegate receives an empty list.
			json = JSON.JsonDecode ("{\"articles\":[]}") as Hashtable;
		}
		
		mArticleBubbles = CreateArticleBoubles(CreateInfo(json));
		
		if (onLoadBatchDelegate != null)
		{
			onLoadBatchDelegate(mArticleBubbles);
		}
    }



	/// <summary>
	/// Numbers entries from 1: regular articles first, then sticky ones continuing from the count
	/// reached. With 3 articles and 2 sticky, the indices are 1, 2, 3, then 4, 5. A missing or
	/// non-list key adds nothing.
	/// </summary>
	List<ArticleBubbleInfo> CreateInfo(Hashtable json)
	{
		List<ArticleBubbleInfo> infos = new List<ArticleBubbleInfo>();
		ArrayList articles = new ArrayList();
		int i = 0;
		if(json != null)
		{
			articles = json["articles"] as ArrayList;
		}
		if (articles != null)
		{
			for(i = 0; i < articles.Count; i++)
			{
				infos.Add(new ArticleBubbleInfo(articles[i] as Hashtable, i + 1));
			}
		}
		if(json != null)
		{
			articles = json["sticky_articles"] as ArrayList;
		}
		if(articles != null)
		{
			for(int j = 0; j < articles.Count; j++)
			{
				infos.Add(new ArticleBubbleInfo(articles[j] as Hashtable, ++i));
			}
		}
        return infos;
	}
	
	List<ArticleBubbleMarker> CreateArticleBoubles(List<ArticleBubbleInfo> info)
	{
		List<ArticleBubbleMarker> articleBubbles = new List<ArticleBubbleMarker>();
		
		int firstActive = 0;
		if(info.Count > 0)
		{
			firstActive = Random.Range(0, info.Count);
		}
		for(int i = 0; i < info.Count; i++)
		{
			ArticleBubbleMarker articleBubble = (GameObject.Instantiate(mArticleBubbleTemplate.gameObject) as GameObject).GetComponent<ArticleBubbleMarker>();
			articleBubble.Info = info[i];
			articleBubbles.Add(articleBubble);
			// Only the first bubble created is pressed.
			if(i == 0)
			{
				StartCoroutine(DelayedActivateArticle(articleBubble));
			}
		}
		
		return articleBubbles;
	}
	
	public IEnumerator DelayedActivateArticle(ArticleBubbleMarker marker)
	{
		// Waits one frame so the newly instantiated marker has started before it receives the
		// press.
		yield return null;
		marker.SendMessage("OnMarkerPressed", gameObject);
	}

    public static void LoadBatch(OnLoadBatchDelegate onLoadBatchDelegate = null)
	{
        mInstance.StartCoroutine(mInstance.LoadJSON(onLoadBatchDelegate));
        
	}

    /// <summary>
    /// Null until the first LoadJSON finishes.
    /// </summary>
    public static List<ArticleBubbleMarker> ArticleBoubles
	{
		get 
		{
			return mInstance.mArticleBubbles;
		}
	}

}
