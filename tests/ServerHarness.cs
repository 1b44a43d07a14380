using System.Net;

/// <summary>Starts the server stand-in in-process once and points the web proxy at it.</summary>
public static class ServerHarness
{
	static int sPort;

	public static int Start()
	{
		if (sPort == 0)
			sPort = BackendServer.Start(0);
		WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", sPort);
		return sPort;
	}
}
