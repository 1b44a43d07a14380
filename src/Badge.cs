/// <summary>
/// A badge: the progress that completes it, and the phrase key of its name.
/// </summary>
public class Badge
{
	public readonly BadgeID id;
	public readonly int target;

	public Badge(BadgeID id, int target)
	{
		this.id = id;
		this.target = target;
	}

	public string headerCopyID { get { return "badge_" + id; } }
}
