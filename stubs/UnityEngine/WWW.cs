// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (System.Net.Http). The request runs in the
// background; isDone turns true when it ends. Reading text, bytes or error before that waits for the end.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Sends one request on construction, a GET with no post data and a POST otherwise, and keeps
	/// the body, upper-cased headers and any error text.
	/// </summary>
	public sealed class WWWForm
	{
		readonly StringBuilder iData = new StringBuilder();
		readonly Dictionary<string, string> iHeaders = new Dictionary<string, string>();

		public WWWForm() { iHeaders["Content-Type"] = "application/x-www-form-urlencoded"; }

		public void AddField(string fieldName, string value)
		{
			if (iData.Length > 0) iData.Append('&');
			iData.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(iData.ToString()); } }
		public Dictionary<string, string> headers { get { return iHeaders; } }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient();

		readonly string iUrl;
		readonly Task iTask;
		volatile bool iDone;
		byte[] iBytes = new byte[0];
		string iError;
		Dictionary<string, string> iHeaders = new Dictionary<string, string>();
		AssetBundle iBundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, "application/x-www-form-urlencoded") { }
		public WWW(string url, byte[] postData) : this(url, postData, "application/x-www-form-urlencoded") { }

		WWW(string url, byte[] postData, string contentType)
		{
			iUrl = url;
			HttpRequestMessage req;
			try
			{
				req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			}
			catch (Exception e)
			{
				iError = e.Message;
				iDone = true;
				iTask = Task.CompletedTask;
				return;
			}
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			iTask = Task.Run(() => Fetch(req));
		}

		async Task Fetch(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await sClient.SendAsync(req).ConfigureAwait(false))
				{
					Dictionary<string, string> headers = new Dictionary<string, string>();
					headers["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					iBytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					iHeaders = headers;
					if (!res.IsSuccessStatusCode) iError = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				iError = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				iDone = true;
			}
		}

		void Wait()
		{
			if (!iDone) iTask.Wait();
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW(url);
			w.iBundle = new AssetBundle();
			return w;
		}

		public string url { get { return iUrl; } }
		public bool isDone { get { return iDone; } }
		/// <summary>
		/// Only 0 or 1, unlike Unity, which reports partial progress.
		/// </summary>
		public float progress { get { return iDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return iDone ? iBytes.Length : 0; } }
		public string error { get { Wait(); return iError; } }
		public byte[] bytes { get { Wait(); return iBytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(iBytes); } }
		public Dictionary<string, string> responseHeaders { get { Wait(); return iHeaders; } }
		public AssetBundle assetBundle { get { Wait(); return iError == null ? iBundle : null; } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
