// Plain stand-in for the login server at auth-service.example, written here. It always refuses: every
// BookcaseSecurityHandler "action=check" gets "::ERROR::4::" (user and password not valid), so no app is unlocked.
using UnityEngine.Networking;

namespace StandInServers
{
	public static class LoginServer
	{
		public const string Refusal = "::ERROR::4::";

		public static (int status, string text) Handle(WebRequestInfo request)
		{
			return (200, Refusal);
		}
	}
}
