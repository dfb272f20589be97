using UnityEngine;

/// <summary>
/// Loads assets of the Resources folder by path, without extension; null when there is none.
/// </summary>
public static class ZalreviaResources
{
	public static T Load<T>(string path) where T : Object
	{
		return Resources.Load<T>(path);
	}
}
