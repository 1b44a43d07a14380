using UnityEngine;

public class ArticleBubbleCoordinate
{
    /// <summary>
    /// The 0.5f radius places the point on a sphere of that size in the globe's local space.
    /// </summary>
    public ArticleBubbleCoordinate(float latitude, float longitude)
    {
        this.latitude = latitude;
        this.longitude = longitude;
        localPosition = Utils.LLARVector(latitude, longitude, 0, 0.5f);
    }
    
    public Vector3 localPosition { get; private set; }
    
	public float latitude  { get; private set; }
	public float longitude { get; private set; }
}
