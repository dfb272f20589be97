// Plain stand-in for the licence/activation server at authenticator.example, written here. It always refuses:
// no key, browser code or device is ever accepted (the licence check stays in force).
using UnityEngine.Networking;

namespace StandInServers
{
	public static class LicenceServer
	{
		/// <summary>The refusal SecurityHelper knows: "::ERROR::1::", the key (or browser code) is not accepted.</summary>
		public const string Refusal = "::ERROR::1::";

		public static (int status, string text) Handle(WebRequestInfo request)
		{
			return (200, Refusal);
		}
	}
}
