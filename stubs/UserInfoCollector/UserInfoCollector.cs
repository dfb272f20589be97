// Plain stand-in for the user-info collector at authenticator.example ("action=userInfoSubmit"), written here.
// It keeps every record submitted over HTTPS in memory, as sent (values still encrypted by the app), and answers
// "OK"; a record sent over plain HTTP is refused.
// It is no part of the licence check, which always refuses.
using System.Collections.Generic;
using UnityEngine.Networking;

namespace StandInServers
{
	public static class UserInfoCollector
	{
		/// <summary>One entry per submission: field name -> value (key, userName, userEmail, ... tag).</summary>
		public static readonly List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();

		public static (int status, string text) Handle(WebRequestInfo request)
		{
			if (!request.url.StartsWith("https://")) return (403, "");
			records.Add(new Dictionary<string, string>(request.fields));
			return (200, "OK");
		}
	}
}
