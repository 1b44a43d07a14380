/*
 * Implements IGALogger with methods that do nothing, so logging calls produce no output.
 */
using UnityEngine;

public class GAEmptyLogger : IGALogger
{	
	public GAEmptyLogger()
    {

	}
	public void log(string data)
	{

	}
	
	public void logStartRequest(string url)
	{

	}
	
	public void logSuccessfulRequest(string url)
	{

	}
	
	public void logFailedRequest(string url, string error)
	{

	}
}
