using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects registered by id (RegisterReference) so scripts find them without a path; a later
/// registration under the same id replaces the earlier one.
/// </summary>
public static class ReferenceManager {
	private static Dictionary<string, GameObject> references = new Dictionary<string, GameObject>();

	public static void Register(string id, GameObject go){
		references[id] = go;
	}

	/// <summary>
	/// Null when nothing was registered under the id (or the object was destroyed).
	/// </summary>
	public static GameObject GetReference(string id){
		GameObject go;
		if (id != null && references.TryGetValue(id, out go)) {
			return go;
		}
		return null;
	}
}
