/*
 * Builds the data for one article marker from a Hashtable of string fields. It provides the
 * header, body, link, a two-digit index and a position on the globe. If a required key is missing,
 * the fields keep their "error" defaults and the coordinate is 0,0.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ArticleBubbleInfo
{
	private ArticleBubbleCoordinate mCoordinate;
	private string mHeader = "error";
	private string mBody   = "error";
	private string mLink   = "error";
    private string mIndex  = "0";
	
	public ArticleBubbleInfo(Hashtable info, int pIndex)
	{
		// All five keys must be present; Validate checks every one with &= rather than stopping at
		// the first missing key.
		if (!Validate(info))
		{
			Debug.LogWarning("ArticleBoubleInfo.Construct: Info doesn't validate!");

			mCoordinate = new ArticleBubbleCoordinate(0,0);

			return;
		}
		
		mHeader = info["promoheader"].ToString();
		mBody = info["body"].ToString();
		mLink = info["link"].ToString();
        // Pads to at least two digits: 7 becomes "07", 12 stays "12".
        mIndex = pIndex < 10 ? ("0" + pIndex.ToString()) : pIndex.ToString();	

		string longitude = info["longitude"].ToString();

        // An empty coordinate is replaced by a random value from 0 to 45, formatted with the
        // invariant culture so that float.Parse below reads it back.
        if (longitude == string.Empty)
            longitude += (Random.value * 45).ToString(CultureInfo.InvariantCulture);

		string latitude = info["latitude"].ToString();

        if (latitude == string.Empty)
            latitude += (Random.value * 45).ToString(CultureInfo.InvariantCulture);
		
		mCoordinate = new ArticleBubbleCoordinate(float.Parse(latitude, CultureInfo.InvariantCulture), float.Parse(longitude, CultureInfo.InvariantCulture));
	}
	
	private bool Validate(Hashtable info)
	{
		bool validates = true;		
		
		validates &= info.ContainsKey("promoheader");
		validates &= info.ContainsKey("body");
		validates &= info.ContainsKey("link");
		validates &= info.ContainsKey("longitude");
		validates &= info.ContainsKey("latitude");

		return validates;
	}
	
   public string Header
   {
	  get { return mHeader; }
   }
   
   public string Body
   {
	  get { return mBody; }
   }
   
   public string Link
   {
	  get { return mLink; }
   }

    public string Index
    {
        get { return mIndex; }
    }

    public Vector3 LocalPosition
    {
        get { return mCoordinate.localPosition; }
    }
}
