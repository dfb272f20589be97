using UnityEngine;

namespace AssemblyCSharp
{
	public static class AnalyticsHelper
	{
		/// <summary>
		/// The device's own id, which names the analytics file.
		/// </summary>
		public static string GetUniqueDeviceID()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
}
