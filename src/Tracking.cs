/// <summary>
/// Analytics events, each handed to the logger as "Point" or "Point:value".
/// </summary>
public static class Tracking
{
	public enum Point
	{
		FirstStart,
		GameLength,
		NewsArticleViewed,
		FacebookShare,
		BadgesViewed,
		LeaderboardViewed,
	}
	
	public static IGALogger logger = new GAEmptyLogger();
	
	public static void Track(Point point)
	{
		logger.log(point.ToString());
	}
	
	public static void Track(Point point, int value)
	{
		logger.log(point + ":" + value);
	}
}
