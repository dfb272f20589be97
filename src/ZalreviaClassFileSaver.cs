/*
 * Saves and loads a class as an XML file chosen through a file browser. Saving writes the
 * serialized class name and observations to name.xml in the chosen folder, plus an optional PNG
 * preview. Loading passes the file's text to PersistenceManager.Restore, and both actions are
 * reported to analytics. Instance lazily creates the single hosting GameObject.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class ZalreviaClassFileSaver : MonoBehaviour {
	private static ZalreviaClassFileSaver _instance;
	private static ZalreviaClassFileSaver instance{
		get{ return Instance ();}
	}
	static ZalreviaClassFileSaver Instance(){
		if (_instance == null) {
			GameObject fileSaver_GO = new GameObject ("ZalreviaClassFileSaver");
			_instance = fileSaver_GO.AddComponent<ZalreviaClassFileSaver> ();
			_instance.Initialize ();
			fileSaver_GO.GetComponent<Transform> ().parent = InterfaceInitializer.instance.gameObject.transform;

		}
		return _instance;
	}
	void Initialize(){

	}

	public static void RequestToSaveToFile(){
		FileBrowser.ShowSaveZalreviaClassBrowser (SaveToPath,null);
	}

	public static void SaveToPath(string path, string name, string className, string observations, Texture2D prev){
		if (prev != null) {
			byte[] snapBytes = prev.EncodeToPNG ();
			// The preview sits beside the XML as name_prev.png; without a texture, only the XML is
			// written.
			System.IO.File.WriteAllBytes (path + "/" + name + "_prev.png", snapBytes);
		}

		string save_text = PersistenceManager.Serialize (className, observations);
		System.IO.File.WriteAllText (path + "/" + name + ".xml", save_text);
		AnalyticsManager.OnUseTool (ToolType.SaveScene);
	}

	public static void RequestToLoadFile(){
		FileBrowser.ShowLoadBrowser (LoadAFile, null);
	}

	public static void LoadAFile(String path){
		string content = GetFileContent (path);
		PersistenceManager.Restore (content);
		AnalyticsManager.OnUseTool (ToolType.LoadScene);
	}
	public static string GetFileContent(String path){
		string file_content = "";
		
		StreamReader reader = File.OpenText (path);
		string line = reader.ReadLine ();
		while(line != null){
			// Lines are joined with no separator and blank lines are skipped, so a file with the
			// lines "<a>", "" and "<b>" yields "<a><b>".
			if (line != "") { file_content += line; }
			line = reader.ReadLine ();
		}
		reader.Close ();
		return file_content;
	}
}
