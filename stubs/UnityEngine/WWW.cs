// Stand-in for Unity's WWW: an HTTP GET or POST run in the background with WebClient (which honours the proxy setting).
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW
	{
		volatile bool mDone;
		string mError;
		byte[] mBytes = new byte[0];

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			new Thread(() => Run(url, postData)) { IsBackground = true }.Start();
		}

		void Run(string url, byte[] postData)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					if (postData == null)
						mBytes = client.DownloadData(url);
					else
					{
						client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						mBytes = client.UploadData(url, "POST", postData);
					}
				}
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				mError = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			mDone = true;
		}

		public bool isDone { get { return mDone; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone ? mBytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}
}
