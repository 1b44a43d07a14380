/// <summary>
/// Receives the analytics events that Tracking sends.
/// </summary>
public interface IGALogger
{
	void log(string data);
}
