using System;
using System.IO;
using UnityEngine;

// Starts each test in a new world with its own data folder (the app also writes into the folder's parent).
static class World
{
	public static string Reset()
	{
		string data = Path.Combine(Path.GetTempPath(), "mathlessons-tests", Guid.NewGuid().ToString("N"), "data");
		PlayerLoop.Reset(data);
		return data;
	}
}
