/*
 * Turns each non-blank line of a text asset into a Message element with a PT language entry and
 * logs the combined result once.
 */
using UnityEngine;
using System.Collections;

public class ReadTxtAndCreateMessages : MonoBehaviour {

	public TextAsset rawText;

	// Use this for initialization
	void Start () {		
		StartCoroutine(ReadFile());
	}
	
	IEnumerator ReadFile() {
		string[] linesWithQuestions = rawText.text.Split(System.Environment.NewLine.ToCharArray());

		string messages = "";
		foreach (string s in linesWithQuestions) {
			if (s.Trim() != "") {
				string thisLine = s.Trim();
				string messageId = thisLine.Split(new char[]{' '})[0];
				// The first space-separated word is the id and the rest is the text, with [IMG]
				// expanded to [IMG:id]. For example, "12 See [IMG]" yields id 12 and "See
				// [IMG:12]".
				string messageText = thisLine.Substring(messageId.Length+1).Replace("[IMG]", "[IMG:"+messageId+"]");
				messages += "<Message id=\""+messageId+"\"><language type=\"PT\">"+messageText+"</language></Message>\n";
			}
		}
		yield return null;
		Debug.Log(messages);
		
	}
}
