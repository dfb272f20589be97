// Plain stand-in for Unity, written here: the networking part of PlayerLoop.Reset.
using UnityEngine.Networking;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		// Every host back to its stand-in server, the collector's records emptied.
		static partial void ResetNetworking()
		{
			WebHosts.Reset();
		}
	}
}
