/*
 * Exposes static entry points for analytics reporting, backed by a lazily created singleton that
 * survives scene loads. On the WebGL player and the macOS editor, initialization and both Register
 * methods return at once unless debugMode is set. With debugMode on, scene loads and events are
 * written to the Unity log. HasInstance checks for the singleton without creating it.
 */
using System;
using System.Xml;
using UnityEngine;

public class ZalreviaGoogleAnalyticsHandler : MonoBehaviour
{
	private static ZalreviaGoogleAnalyticsHandler _instance;

	/// <summary>
	/// When non-empty, replaces the GlobalSettings-derived app id that the setup entries are
	/// matched against.
	/// </summary>
	public static string forcedAppName = "";

	public static bool debugMode;

	private static ZalreviaGoogleAnalyticsHandler instance
	{
		get
		{
			return ZalreviaGoogleAnalyticsHandler.Instance();
		}
	}

	private static ZalreviaGoogleAnalyticsHandler Instance()
	{
		if (ZalreviaGoogleAnalyticsHandler._instance == null)
		{
			GameObject handlerObject = new GameObject("ZalreviaGoogleAnalyticsHandler");
			ZalreviaGoogleAnalyticsHandler._instance = handlerObject.AddComponent<ZalreviaGoogleAnalyticsHandler>();
			ZalreviaGoogleAnalyticsHandler._instance.Initialize();
			// Keeps the singleton alive across scene loads, so Initialize runs once per session.
			UnityEngine.Object.DontDestroyOnLoad(handlerObject);
		}
		return ZalreviaGoogleAnalyticsHandler._instance;
	}

	public static bool HasInstance()
	{
		return ZalreviaGoogleAnalyticsHandler._instance != null;
	}

	private void Initialize()
	{
		if ((Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor) && !ZalreviaGoogleAnalyticsHandler.debugMode)
		{
			return;
		}
		// Requires the "GoogleAnalyticsAppSetup" text resource; without it, reading text throws
		// NullReferenceException.
		string setupXml = ZalreviaResources.Load<TextAsset>("GoogleAnalyticsAppSetup").text;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(setupXml);
		XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("app");
		foreach (XmlNode xmlNode in elementsByTagName)
		{
			string appId = GlobalSettings.rawAppName + GlobalSettings.posSufix;
			if (ZalreviaGoogleAnalyticsHandler.forcedAppName != "")
			{
				appId = ZalreviaGoogleAnalyticsHandler.forcedAppName;
			}
			// Returns at the first app entry whose id attribute equals the app id; entries without
			// an id are skipped.
			if (xmlNode.Attributes["id"] != null && xmlNode.Attributes["id"].Value == appId)
			{
				return;
			}
		}
	}

	public static void StartGoogleAnalytics()
	{
		ZalreviaGoogleAnalyticsHandler.instance.TriggerBootUp();
	}

	private void TriggerBootUp()
	{
	}

	public static void RegisterSceneLoad(string sceneName)
	{
		if ((Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor) && !ZalreviaGoogleAnalyticsHandler.debugMode)
		{
			return;
		}
		if (ZalreviaGoogleAnalyticsHandler.debugMode)
		{
			Debug.Log("Logged screen " + sceneName);
		}
		if (!LanguageManager.CheckMessage("SceneNames", sceneName, "Translation"))
		{
			LanguageManager.GetMessage("SceneNames", sceneName, "Translation");
		}
	}

	public static void RegisterEvent(string category, string action, string label, long value)
	{
		if ((Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor) && !ZalreviaGoogleAnalyticsHandler.debugMode)
		{
			return;
		}
		if (ZalreviaGoogleAnalyticsHandler.debugMode)
		{
			// The value is logged as a number after the three text fields, separated by " | ".
			Debug.Log(string.Concat(new object[]
			{
				"Logged event ",
				category,
				" | ",
				action,
				" | ",
				label,
				" | ",
				value
			}));
		}
	}
}
