/*
 * Routes log, warning and error messages to Unity's Debug methods in debug builds and to empty
 * actions otherwise, and adds an assertion helper that logs through them.
 */
using UnityEngine;
using System;

namespace Hello
{
	public static class D
	{
		public static Action<string> Log;
		public static Action<string> LogError;
		public static Action<string> LogWarning;
		
	    static D()
	    {
			if(Debug.isDebugBuild)
			{
				Log = Debug.Log;
				LogError = Debug.LogError;
				LogWarning = Debug.LogWarning;
			}
			else
			{
				Log = (pString) => {};
				LogError = (pString) => {};
				LogWarning = (pString) => {};
			}
	    }
		
		/// <summary>
		/// Returns the expression unchanged, so a call can guard an if statement.
		/// </summary>
		public static bool Assert(bool pExpression, string pMessage = "Assertion failed!") 
		{ 
			if(pExpression == false) LogError(pMessage);
			return pExpression;
		}
	}
}
