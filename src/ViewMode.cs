/*
 * Serializable description of one view mode. Its id is assigned at runtime and is not serialized,
 * and usingName returns the translation of menuName from dictionaryFileName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class ViewMode {
	[NonSerialized]
	public string id;
	public GameObject ToSelect;
	public List<GameObject> otherActives;

	public string menuName = "";

	public string dictionaryFileName = "";

	public string usingName(){
		return LanguageManager.GetMessage (dictionaryFileName, menuName, "Translation");
	}

}
