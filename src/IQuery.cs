/// <summary>
/// A request to the backend: the JSON it sends and how the answer's data becomes a T.
/// </summary>
public interface IQuery<T>
{
	T ParseData(object data);
	string GetRawJSON { get; }
}

public delegate void TemplateDelegate<T>(T result);

public delegate void ErrorDelegate<T>(ErrorId errorId, string errorMessage, IQuery<T> query);
