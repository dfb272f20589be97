/*
 * Hides the content menu once a frame for the first ten frames after this panel is enabled.
 * ContentMenu's automatic-open lock, set in Awake, is released only around each call. Afterwards
 * the two flags decide whether the menu is shown again and whether the configuration menu opens.
 */
using UnityEngine;
using System.Collections;

public class TutorialPanelHandler : MonoBehaviour {

	public bool hideSidePanel = true;
	public bool openConfigMenu = false;
	// Use this for initialization

	void Awake()
	{
		ContentMenu.LockAutomaticOpen ();
	}

	void OnEnable () {
		StartCoroutine ("Hider");
	}

	void OnDisable () {
		StopCoroutine ("Hider");
	}

	IEnumerator Hider () {
		for(int i = 0; i < 10; i++)
		{
			yield return null;
			ContentMenu.UnlockAutomaticOpen();
			ContentMenu.Hide ();
			ContentMenu.LockAutomaticOpen();
		}
		if (!hideSidePanel) {
			ContentMenu.UnlockAutomaticOpen();
			ContentMenu.Show();
			ContentMenu.LockAutomaticOpen();
		}
		if (openConfigMenu)
			ConfigMenu.ShowConfigMenu ();
	}
}
