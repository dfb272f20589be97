using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps every registered state by id and writes them all into one class file (XML), with the
/// class name and observations the user gave; restoring a file gives each state back to the
/// object registered under its id, or keeps it until that id registers.
/// </summary>
public static class PersistenceManager {

	/// <summary>
	/// The class file. The texts are attributes, so their line breaks are written as entities and
	/// survive ZalreviaClassFileSaver.GetFileContent, which joins the file's lines.
	/// </summary>
	[XmlRoot ("ClassFile")]
	public class PersistData {
		[XmlAttribute]
		public string className = "";
		[XmlAttribute]
		public string fileObservations = "";
		[XmlElement ("State")]
		public List<PersistState> states = new List<PersistState> ();
	}

	public class PersistState {
		[XmlAttribute]
		public string id;
		[XmlAttribute]
		public string serial;
	}

	private class Waiting {
		public string idU;
		public Action<string, GameObject> callback;
	}

	private static Dictionary<string, ZalreviaSerial> registered = new Dictionary<string, ZalreviaSerial> ();
	private static Dictionary<string, string> toRestore = new Dictionary<string, string> ();
	private static List<Waiting> waiting = new List<Waiting> ();
	private static bool listeningToScenes = false;

	/// <summary>
	/// A later registration under the same id replaces the earlier one; a state that a restore
	/// kept for this id is given to it at once.
	/// </summary>
	public static void Register(ZalreviaSerial serial, string id){
		if (!listeningToScenes) {
			SceneManager.sceneLoaded += SceneLoaded;
			listeningToScenes = true;
		}
		registered [id] = serial;
		if (toRestore.ContainsKey (id)) {
			string state = toRestore [id];
			toRestore.Remove (id);
			RestoreOne (serial, id, state);
		}
	}

	/// <summary>
	/// The object whose PObjectReference has this id, or null.
	/// </summary>
	public static GameObject GetReference(string idU){
		if (string.IsNullOrEmpty (idU)) {
			return null;
		}
		foreach (PObjectReference reference in UnityEngine.Object.FindObjectsOfType<PObjectReference> ()) {
			if (reference.IdU == idU) {
				return reference.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Calls back at once when the object exists, otherwise when its PObjectReference starts.
	/// </summary>
	public static void WaitForReference(string idU, Action<string, GameObject> callback){
		GameObject go = GetReference (idU);
		if (go != null) {
			callback (idU, go);
			return;
		}
		Waiting w = new Waiting ();
		w.idU = idU;
		w.callback = callback;
		waiting.Add (w);
	}

	public static void ReferenceAppeared(PObjectReference reference){
		string idU = reference.IdU;
		foreach (Waiting w in waiting.ToArray ()) {
			if (w.idU == idU && reference != null) {
				waiting.Remove (w);
				w.callback (idU, reference.gameObject);
			}
		}
	}

	public static string Serialize(string className, string observations){
		DropGone ();
		PersistData data = new PersistData ();
		data.className = className;
		data.fileObservations = observations;
		foreach (KeyValuePair<string, ZalreviaSerial> entry in registered) {
			try {
				PersistState state = new PersistState ();
				state.id = entry.Key;
				state.serial = entry.Value.Serialize ();
				data.states.Add (state);
			} catch (Exception e) {
				Debug.LogWarning ("Could not save the state " + entry.Key + ": " + e.Message);
			}
		}
		return XmlManipulator.SerializeObject (data);
	}

	/// <summary>
	/// States whose id is not registered yet wait for Register; those of an earlier restore that
	/// never found their object are dropped.
	/// </summary>
	public static void Restore(string xml){
		PersistData data = GetData (xml);
		DropGone ();
		toRestore.Clear ();
		foreach (PersistState state in data.states) {
			if (registered.ContainsKey (state.id)) {
				RestoreOne (registered [state.id], state.id, state.serial);
			} else {
				toRestore [state.id] = state.serial;
			}
		}
	}

	/// <summary>
	/// Reads a class file; throws when the text is not XML or not a class file.
	/// </summary>
	public static PersistData GetData(string content){
		XmlSerializer serializer = new XmlSerializer (typeof(PersistData));
		using (StringReader reader = new StringReader (content)) {
			return (PersistData)serializer.Deserialize (reader);
		}
	}

	private static void RestoreOne(ZalreviaSerial serial, string id, string state){
		try {
			serial.Restore (state);
		} catch (Exception e) {
			Debug.LogWarning ("Could not restore the state " + id + ": " + e.Message);
		}
	}

	private static bool IsGone(ZalreviaSerial serial){
		return serial is UnityEngine.Object && (UnityEngine.Object)serial == null;
	}

	private static void DropGone(){
		foreach (string id in new List<string> (registered.Keys)) {
			if (IsGone (registered [id])) {
				registered.Remove (id);
			}
		}
	}

	/// <summary>
	/// Components of the old scene are gone by now; a plain state that does not keep on a scene
	/// change is dropped as well.
	/// </summary>
	private static void SceneLoaded(Scene scene, LoadSceneMode mode){
		foreach (string id in new List<string> (registered.Keys)) {
			ZalreviaSerial serial = registered [id];
			if (IsGone (serial) || (!(serial is UnityEngine.Object) && !serial.KeepOnSceneChange ())) {
				registered.Remove (id);
			}
		}
	}
}
