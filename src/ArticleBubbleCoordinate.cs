using UnityEngine;

public class ArticleBubbleCoordinate
{
    /// <summary>
    /// The point lies on a sphere of radius EARTH_RADIUS in the globe's local space.
    /// </summary>
    public ArticleBubbleCoordinate(float latitude, float longitude)
    {
        this.latitude = latitude;
        this.longitude = longitude;
        localPosition = Utils.LLARVector(latitude, longitude, 0, DataFactory.EARTH_RADIUS);
    }
    
    public Vector3 localPosition { get; private set; }
    
	public float latitude  { get; private set; }
	public float longitude { get; private set; }
}
