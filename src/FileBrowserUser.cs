using UnityEngine;

// In case you wanna test the file browser, simply attach this script to
// some game object, and you should be able to see a floating file browser
// accessible by pressing Left Shift with O, S or P to see the file load,
// file save and class save browsers.
public class FileBrowserUser : MonoBehaviour
{
	void Update ()
	{
		// Load file
		if (Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.LeftShift))
		{
			// Each key is checked on its own frame press together with a held Left Shift, so a
			// held key opens the browser once.
			FileBrowser.ShowLoadBrowser(OpenFileAt, CancelBrowser);
		}

		// Save file
		if (Input.GetKeyDown(KeyCode.S) && Input.GetKey(KeyCode.LeftShift))
		{
			FileBrowser.ShowSaveBrowser(SaveFileAt, CancelBrowser, true, "");
		}

		// Reserved for saving XML Class: "P"
		if (Input.GetKeyDown(KeyCode.P) && Input.GetKey(KeyCode.LeftShift))
		{
			FileBrowser.ShowSaveZalreviaClassBrowser(SaveClassFileAt, CancelBrowser);
		}
	}

	private void OpenFileAt(string path)
	{
		Debug.Log("User chose to open the following file:");
		Debug.Log(path);
	}

	private void SaveFileAt(string path)
	{
		Debug.Log("User chose to save at the following place:");
		Debug.Log(path);
	}

	/// <summary>
	/// Only the path is logged; the name, class, notes and preview are ignored.
	/// </summary>
	private void SaveClassFileAt(string path, string name, string className, string obs, Texture2D prev)
	{
		Debug.Log("User chose to save at the following place:");
		Debug.Log(path);
	}

	private void CancelBrowser()
	{
		Debug.Log("User canceled browsing");
	}
}
