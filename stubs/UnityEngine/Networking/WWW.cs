// Plain stand-in for Unity, written here: WWW, a GET request answered in process by the stand-in server of
// its host (see WebHosts). The answer is ready from the next frame on; yielding it waits until then.
using System;
using System.Net;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int sentInFrame;
		readonly string answerText;
		readonly string answerError;

		public WWW(string url)
		{
			this.url = url;
			sentInFrame = Time.frameCount;
			int status;
			WebHosts.Send(url, "GET", out status, out answerText, out answerError);
		}

		public string url { get; private set; }

		public bool isDone { get { return Time.frameCount > sentInFrame; } }

		public string text { get { return isDone ? answerText : ""; } }

		public string error { get { return isDone ? answerError : null; } }

		public override bool keepWaiting { get { return !isDone; } }

		public void Dispose() { }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}
	}
}
