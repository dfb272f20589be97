// Plain stand-in for Unity, written here: the web behind WWW. Each request is handed, in process, to the
// handler registered for its host (the stand-in servers in stubs/); no request leaves the machine.
using System;
using System.Collections.Generic;
using System.Net;
using StandInServers;

namespace UnityEngine.Networking
{
	/// <summary>A request as a stand-in server sees it: query fields are already unescaped.</summary>
	public class WebRequestInfo
	{
		public string url;
		public string method;
		public string host;
		public string path;
		public Dictionary<string, string> fields = new Dictionary<string, string>();

		/// <summary>The field's value, or null when the request has no such field.</summary>
		public string Field(string name)
		{
			string value;
			return fields.TryGetValue(name, out value) ? value : null;
		}
	}

	/// <summary>Host name -> handler giving (HTTP status, body text). A host with no handler fails to connect.</summary>
	public static class WebHosts
	{
		static readonly Dictionary<string, Func<WebRequestInfo, (int status, string text)>> handlers =
			new Dictionary<string, Func<WebRequestInfo, (int, string)>>(StringComparer.OrdinalIgnoreCase);

		static WebHosts() { Reset(); }

		internal static void Register(string host, Func<WebRequestInfo, (int status, string text)> handler)
		{
			handlers[host] = handler;
		}

		public static void Unregister(string host)
		{
			handlers.Remove(host);
		}

		/// <summary>Back to the stand-in servers of stubs/, with their memories cleared (PlayerLoop.Reset calls it).</summary>
		public static void Reset()
		{
			handlers.Clear();
			UserInfoCollector.records.Clear();
			Register("authenticator.example", request =>
				request.Field("action") == "userInfoSubmit" ? UserInfoCollector.Handle(request) : LicenceServer.Handle(request));
			Register("auth-service.example", LoginServer.Handle);
		}

		/// <summary>Runs the request; error is null on success, else what a failed request reports.</summary>
		internal static void Send(string url, string method, out int status, out string text, out string error)
		{
			status = 0;
			text = "";
			error = null;
			Uri uri;
			Func<WebRequestInfo, (int, string)> handler;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri) || !handlers.TryGetValue(uri.Host, out handler))
			{
				error = "Cannot resolve destination host";
				return;
			}
			WebRequestInfo request = new WebRequestInfo { url = url, method = method, host = uri.Host, path = uri.AbsolutePath };
			foreach (string pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				request.fields[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			try
			{
				(status, text) = handler(request);
			}
			catch (Exception e)
			{
				status = 500;
				text = "";
				Debug.Log("Stand-in server for " + uri.Host + " failed: " + e.Message);
			}
			if (text == null) text = "";
			if (status >= 400) error = status + " Error";
		}
	}
}
