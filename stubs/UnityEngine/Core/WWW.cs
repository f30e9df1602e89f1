// Stand-in for the Unity engine's WWW: HTTP GET/POST through System.Net.Http to Host.ServerUrl only, and file reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		string requestUrl;
		volatile bool done;
		string errorText;
		byte[] body = new byte[0];
		Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }

		// A null postData makes a GET, otherwise a POST of the bytes; headers are added to the request.
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			requestUrl = url;
			if (url == null)
			{
				Fail("empty url");
				return;
			}
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				StartHttp(url, postData, headers);
			else
				ReadFile(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			www.bundle = new AssetBundle();
			// A bundle packed in the app (jar:) is art, and no art ships here: it loads as a blank bundle.
			if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
			{
				www.errorText = null;
				www.done = true;
			}
			return www;
		}

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		public string error { get { return done ? errorText : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(body) : ""; } }
		public string data { get { return text; } }
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(); } }

		public AssetBundle assetBundle
		{
			get { return done && errorText == null ? (bundle ?? (bundle = new AssetBundle())) : null; }
		}

		public void Dispose()
		{
		}

		void Fail(string message)
		{
			errorText = message;
			done = true;
		}

		// file://path, jar:file://path or a plain path (as the engine reads streaming assets on Android): read at once.
		void ReadFile(string url)
		{
			string path = url;
			if (path.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
				path = path.Substring(4);
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				path = Uri.UnescapeDataString(path.Substring(7));
			try
			{
				body = File.ReadAllBytes(path);
				done = true;
			}
			catch (Exception e)
			{
				Fail("Couldn't open file " + path + ": " + e.Message);
			}
		}

		// The request goes to Host.ServerUrl keeping path and query; without it the phone has no network.
		void StartHttp(string url, byte[] postData, Hashtable requestHeaders)
		{
			if (string.IsNullOrEmpty(Host.ServerUrl))
			{
				Fail("network unavailable");
				return;
			}
			Uri original;
			if (!Uri.TryCreate(url, UriKind.Absolute, out original))
			{
				Fail("malformed url");
				return;
			}
			string target = Host.ServerUrl.TrimEnd('/') + original.PathAndQuery;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (requestHeaders != null)
				foreach (DictionaryEntry h in requestHeaders)
				{
					string key = Convert.ToString(h.Key), value = Convert.ToString(h.Value);
					if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
					{
						request.Content.Headers.Remove(key);
						request.Content.Headers.TryAddWithoutValidation(key, value);
					}
				}
			if (postData != null && request.Content.Headers.ContentType == null)
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						body = await response.Content.ReadAsByteArrayAsync();
						headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (var h in response.Headers)
							headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (var h in response.Content.Headers)
							headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						if ((int)response.StatusCode >= 400)
							errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					errorText = e.Message;
				}
				done = true;
			});
		}
	}
}
