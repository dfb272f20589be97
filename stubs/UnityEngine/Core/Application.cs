// Plain stand-in for Unity, written here: Application (the Windows desktop player; Quit and OpenURL only recorded).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXDashboardPlayer = 4, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, WebGLPlayer = 17
	}

	public static class Application
	{
		static string s_PersistentDataPath;

		// Every URL the scripts asked to open (none is opened).
		public static readonly List<string> OpenedURLs = new List<string>();

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string persistentDataPath { get { return s_PersistentDataPath; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			if (PlayerLoop.QuitRequested) return;
			PlayerLoop.QuitRequested = true;
			PlayerLoop.Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			System.Console.WriteLine("OpenURL: " + url);
		}

		internal static void ResetState(string persistentDataPath)
		{
			s_PersistentDataPath = persistentDataPath;
			OpenedURLs.Clear();
			targetFrameRate = -1;
		}
	}
}
