// Stand-in for the game's server: a small local HTTP program that answers the game's API paths from in-memory state and serves its downloads from a folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace StandInServer
{
	/// <summary>
	/// One incoming call: the method, the path split into segments, the values taken from the path
	/// ({id}, {eventId}), the query and the body (JSON, or form fields turned into a JSON object).
	/// </summary>
	public class Request
	{
		public string method;
		public string path;
		public NameValueCollection query;
		public JsonObject body;
		public Dictionary<string, string> values = new Dictionary<string, string>();
		public PlayerData player;
	}

	/// <summary>
	/// What goes back: a status and a JSON node (object or array).
	/// </summary>
	public class Reply
	{
		public int status;
		public JsonNode json;

		public Reply(int status, JsonNode json)
		{
			this.status = status;
			this.json = json;
		}
	}

	public static class Program
	{
		public static string downloadsFolder;
		public static string dataFolder;

		public static int Main(string[] args)
		{
			int port = 5080;
			for (int i = 0; i < args.Length; i++)
			{
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--port": port = int.Parse(next, CultureInfo.InvariantCulture); i++; break;
					case "--downloads": downloadsFolder = Path.GetFullPath(next); i++; break;
					case "--data": dataFolder = Path.GetFullPath(next); i++; break;
					case "--help":
						Console.WriteLine("Server [--port 5080] [--downloads <dir>] [--data <dir>]");
						return 0;
					default:
						Console.Error.WriteLine("unknown argument: " + args[i]);
						return 2;
				}
			}
			if (downloadsFolder == null) downloadsFolder = findDownloadsFolder();
			if (dataFolder != null) Directory.CreateDirectory(dataFolder);
			Store.load(dataFolder);

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			Console.WriteLine("stand-in server on http://127.0.0.1:{0}/ downloads: {1} data: {2}", port, downloadsFolder ?? "(none)", dataFolder ?? "(memory only)");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => handle(context));
			}
		}

		/// <summary>
		/// Without --downloads: the first folder named "downloads" found beside the program or in
		/// one of the folders above it (so bin/Debug/net10.0 finds stubs/server/downloads), else one
		/// in the current folder.
		/// </summary>
		static string findDownloadsFolder()
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			for (int i = 0; dir != null && i < 5; i++, dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "downloads");
				if (Directory.Exists(candidate)) return candidate;
			}
			string local = Path.GetFullPath("downloads");
			return Directory.Exists(local) ? local : null;
		}

		static void handle(HttpListenerContext context)
		{
			HttpListenerRequest http = context.Request;
			HttpListenerResponse response = context.Response;
			try
			{
				string path = http.Url.AbsolutePath;
				if (path.Length > 1 && path.EndsWith("/")) path = path.TrimEnd('/');
				if (path.StartsWith("/api/"))
				{
					Request request = new Request();
					request.method = http.HttpMethod.ToUpperInvariant();
					request.path = path;
					request.query = HttpUtility.ParseQueryString(http.Url.Query);
					request.body = readBody(http);
					Reply reply = Endpoints.dispatch(request);
					writeJson(response, reply);
					Console.WriteLine("{0} {1} -> {2}", request.method, http.Url.PathAndQuery, reply.status);
				}
				else
				{
					serveDownload(http, response, path);
					Console.WriteLine("{0} {1} -> {2}", http.HttpMethod, http.Url.PathAndQuery, response.StatusCode);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				try { writeJson(response, Endpoints.error(500, "serverError")); } catch (Exception) { }
			}
			finally
			{
				try { response.Close(); } catch (Exception) { }
			}
		}

		/// <summary>
		/// A JSON object body is taken as it is. Form fields (urlencoded) become string members,
		/// and a field whose text is JSON ({...} or [...]) becomes that JSON.
		/// </summary>
		static JsonObject readBody(HttpListenerRequest http)
		{
			if (!http.HasEntityBody) return new JsonObject();
			string text;
			using (StreamReader reader = new StreamReader(http.InputStream, http.ContentEncoding ?? Encoding.UTF8)) text = reader.ReadToEnd();
			string trimmed = text.Trim();
			if (trimmed.StartsWith("{"))
			{
				try { return JsonNode.Parse(trimmed) as JsonObject ?? new JsonObject(); }
				catch (JsonException) { return new JsonObject(); }
			}
			JsonObject body = new JsonObject();
			NameValueCollection form = HttpUtility.ParseQueryString(trimmed);
			foreach (string key in form.AllKeys)
			{
				if (key == null) continue;
				string value = form[key];
				JsonNode node = null;
				if (value != null && (value.StartsWith("{") || value.StartsWith("[")))
				{
					try { node = JsonNode.Parse(value); } catch (JsonException) { node = null; }
				}
				body[key] = node ?? JsonValue.Create(value);
			}
			return body;
		}

		static void writeJson(HttpListenerResponse response, Reply reply)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(reply.json == null ? "{}" : reply.json.ToJsonString());
			response.StatusCode = reply.status;
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Serves a file of the downloads folder named by the path's last segments: for
		/// /db/tour/mensTour.json it tries db/tour/mensTour.json, tour/mensTour.json, then
		/// mensTour.json. The query (players.db?q=...) is ignored. If-Modified-Since gives 304 with
		/// an empty body when the file is not newer. The ping answers even with no file.
		/// </summary>
		static void serveDownload(HttpListenerRequest http, HttpListenerResponse response, string path)
		{
			string[] segments = Array.ConvertAll(path.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries), Uri.UnescapeDataString);
			string file = null;
			bool safe = Array.TrueForAll(segments, s => s != ".." && s != "." && s.IndexOfAny(new char[] { '/', '\\' }) < 0);
			if (safe && downloadsFolder != null)
			{
				for (int start = 0; start < segments.Length && file == null; start++)
				{
					string candidate = Path.Combine(downloadsFolder, string.Join(Path.DirectorySeparatorChar, segments, start, segments.Length - start));
					if (File.Exists(candidate)) file = candidate;
				}
			}
			if (file == null)
			{
				string last = segments.Length > 0 ? segments[segments.Length - 1] : string.Empty;
				byte[] body = last.StartsWith("ping") ? Encoding.UTF8.GetBytes("1") : Encoding.UTF8.GetBytes("not found");
				response.StatusCode = last.StartsWith("ping") ? 200 : 404;
				response.ContentType = "text/plain";
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
				return;
			}
			DateTime modified = File.GetLastWriteTimeUtc(file);
			modified = new DateTime(modified.Year, modified.Month, modified.Day, modified.Hour, modified.Minute, modified.Second, DateTimeKind.Utc);
			response.Headers["Last-Modified"] = modified.ToString("r", CultureInfo.InvariantCulture);
			string since = http.Headers["If-Modified-Since"];
			DateTime sinceTime;
			if (since != null && DateTime.TryParse(since, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out sinceTime) && modified <= sinceTime)
			{
				response.StatusCode = 304;
				response.ContentLength64 = 0;
				return;
			}
			byte[] bytes = File.ReadAllBytes(file);
			response.StatusCode = 200;
			response.ContentType = contentType(file);
			response.ContentLength64 = bytes.Length;
			if (http.HttpMethod != "HEAD") response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		static string contentType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json": return "application/json";
				case ".png": return "image/png";
				case ".jpg": case ".jpeg": return "image/jpeg";
				case ".txt": case ".php": return "text/plain";
				default: return "application/octet-stream";
			}
		}
	}
}
