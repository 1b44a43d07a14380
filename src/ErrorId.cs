/// <summary>
/// Why a backend request failed. Timeout and ConnectionFailed mean the server never answered.
/// </summary>
public enum ErrorId
{
	Timeout,
	ConnectionFailed,
	InvalidResponse,
	ServerError,
}
