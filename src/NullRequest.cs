/// <summary>
/// A query with no JSON of its own: performing it only sends the saved queries.
/// </summary>
public class NullRequest : IQuery<bool>
{
	public bool ParseData(object data)
	{
		return true;
	}
	
	public string GetRawJSON
	{
		get { return null; }
	}
}
