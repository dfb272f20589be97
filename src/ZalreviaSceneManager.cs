using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loads of the app. SceneManager loads at the end of the frame, so code after a call
/// still runs in the old scene. Build index 0 is the licence activation scene and 1 the main
/// scene selector.
/// </summary>
public static class ZalreviaSceneManager
{
	const int mainSceneIndex = 1;

	public static string loadedLevelName
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	public static void LoadScene(int index)
	{
		SceneManager.LoadScene(index);
	}

	public static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}

	public static AsyncOperation LoadSceneAsync(int index)
	{
		return SceneManager.LoadSceneAsync(index);
	}

	public static AsyncOperation LoadSceneAsync(string name)
	{
		return SceneManager.LoadSceneAsync(name);
	}

	public static void LoadMainScene()
	{
		LoadScene(mainSceneIndex);
	}
}
