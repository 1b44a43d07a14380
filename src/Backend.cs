/*
 * Process-wide gateway for backend queries: a MonoBehaviour created on first use that survives
 * scene loads and runs each IQuery through DatabaseStorage as a coroutine against one root URL.
 * Awake creates the storage, loads previously stored queries and builds the encryption helper from
 * the settings' key and iv. OnApplicationQuit writes the stored queries back. Request can keep a
 * failed query when saveOnFail is set, SaveQueryForLater stores one directly, and PerformCached
 * sends the stored ones.
 */
using UnityEngine;

public class Backend : MonoBehaviour
{
	public class DatabaseSettings
	{
		public 	readonly string key = "DEV_KEY_32_CHARS_NOT_FOR_RELEASE";
		public 	readonly string iv = "DEV_IV_32_CHARS_NOT_FOR_RELEASE!";
		public 	readonly string RootURL = "http://backend.example/api/encryptedGateway.php";
		public	float Timeout = 30.0f;
	};
	
	public enum LoginType
	{
		Email = 1,
		Alias = 2,
		Facebook = 3,
		Employee = 4,
	}
	
	public static LoginType CurrentLoginType = LoginType.Email;
	private static Backend _instance;
	/// <summary>
	/// The first access creates a "BACKEND" object; AddComponent runs Awake at once, so the storage
	/// exists before the getter returns.
	/// </summary>
	public static Backend Instance
	{
		get 
		{
			if(_instance == null)
			{
				GameObject go = new GameObject( "BACKEND" );
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<Backend>();
			}
			return _instance; 
		}
	}	

	public HelloEncryption _helloEncryption;
	
	
	private DatabaseStorage _databaseStorage;
	/// <summary>
	/// This field initializer runs before Awake, which reads key and iv from it.
	/// </summary>
	public DatabaseSettings _databaseSettings = new DatabaseSettings();
	
	#region UNITY
	void Awake()
	{
		_databaseStorage = new DatabaseStorage();
		_databaseStorage.LoadCachedQueries();
		_helloEncryption = new HelloEncryption(_databaseSettings.key, _databaseSettings.iv);		
	}
	
	void OnApplicationQuit()
	{
		if (_databaseStorage != null)
		{
			_databaseStorage.SaveCachedQueries();
		}
	}
	#endregion
	
	/// <summary>
	/// Returns immediately; the query runs in a coroutine on this object, and the result goes to
	/// the delegates passed to PerformQuery.
	/// </summary>
	public void Request<T>(IQuery<T> query, TemplateDelegate<T> onDone, ErrorDelegate<T> onError, bool saveOnFail)
	{
		StartCoroutine(_databaseStorage.PerformQuery(_databaseSettings.RootURL, query, onDone, onError, _databaseSettings.Timeout, saveOnFail));
	}
	
	/// <summary>
	/// Only the query's encoded JSON is handed to storage.
	/// </summary>
	public void SaveQueryForLater<T>(IQuery<T> query)
	{
		_databaseStorage.SaveFailedQuery(query.GetRawJSON);		
	}

	public void PerformCached()
	{
		// A NullRequest with no callbacks: PerformQuery only sends the stored queries.
		StartCoroutine(_databaseStorage.PerformQuery<bool>(_databaseSettings.RootURL, new NullRequest(), null, null, _databaseSettings.Timeout, false));
	}
};
