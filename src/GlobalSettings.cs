using UnityEngine;

/// <summary>
/// Settings of this build of the app. Languages: 0 EN, 1 PT, 2 ES, 3 PT_PT; the chosen one is
/// kept in PlayerPrefs "LangPref".
/// </summary>
public static class GlobalSettings
{
	public static string appName = "Matematica";
	public static string rawAppName = "Matematica";
	public static string appDisplayName = "Matemática";
	public static string posSufix = "";

	public static int macroVersion = 1;
	public static int microVersion = 0;
	public static int miniVersion = 0;

	public static int[] supportedLanguages = { 0, 1 };
	const int defaultLanguage = 1;

	// The licence check stays in force.
	public static bool checkSecurity = true;
	public static bool allowInAppPurchaseMessage = false;

	static int _languageIndex = -1;

	/// <summary>
	/// Read from "LangPref" on first use (the default when it is missing or not supported);
	/// setting it does not save it.
	/// </summary>
	public static int languageIndex
	{
		get
		{
			if (_languageIndex < 0)
			{
				_languageIndex = PlayerPrefs.GetInt("LangPref", defaultLanguage);
				if (System.Array.IndexOf(supportedLanguages, _languageIndex) < 0)
				{
					_languageIndex = defaultLanguage;
				}
			}
			return _languageIndex;
		}
		set { _languageIndex = value; }
	}
}
