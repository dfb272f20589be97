/*
 * Turns marked-up text into a list of instantiated UI objects for a content view.
 * GetContentFromText splits the text into lines, gathers plain lines into text blocks, and sends
 * each line that opens with a bracket tag to a builder for a title, index entry, image, table,
 * page break, slider or checkbox. The builders instantiate prefabs fetched by name from
 * StyleManager and remove a single [Action]…[/Action] marker from what is shown.
 * AddUniqueActionButton then turns that marker into a click that reports the action string. The
 * objects are returned in text order and are not given a parent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class ContentCreatorFromText : MonoBehaviour
{
	/// <summary>
	/// Without a listener, clicks go to SideHtmlContentManager.instance.ExecuteUniqueAction. With
	/// requireDoubleLine, only blank lines split blocks, so single newlines stay inside one piece.
	/// </summary>
	public static List<RectTransform> GetContentFromText(string text, RectTransform fontSizeRef, bool requireDoubleLine = false, UnityEngine.Events.UnityAction<string> actionListener = null)
	{
		List<RectTransform> createdContents = new List<RectTransform> ();
		// Braces become angle brackets, so "{b}" in the source reaches the Text component as the
		// rich-text tag "<b>".
		text = text.Replace ("\r", "");
		text = text.Replace ("{", "<");
		text = text.Replace ("}", ">");
		string[] separator = new string[1];
		if (requireDoubleLine)
			separator [0] = "\n\n";
		else
			separator [0] = "\n";

		var senteces = text.Split (separator, System.StringSplitOptions.None);
		string basicText = "";
		// Plain lines gather in basicText. A blank line or any tag line flushes them as one text
		// block. For example, "Hello\nWorld\n\n[Title]Intro[/Title]" gives one block
		// "Hello\nWorld\n" and then a title "Intro\n".
		for (int i = 0; i < senteces.Length; i++) {
			string s = senteces [i];

			// if exist, put the unique action at the end
			if (FindUniqueAction (s) != "")
				s = s.Replace ("[Action]" + FindUniqueAction (s) + "[/Action]", "") + "[Action]" + FindUniqueAction (s) + "[/Action]";
			
			// The tags are matched by prefix on the trimmed line, so forms like "[IndexHeader",
			// "[Slider" and "[Checkbox" can carry extra bracketed fields after the name.
			if (s.Trim ().StartsWith ("[")) {
				if (basicText != "") {
					createdContents.Add (CreateTextContent (basicText, fontSizeRef, actionListener));
					basicText = "";
				}

				if (s.Trim ().StartsWith ("[Title]"))
					createdContents.Add (CreateTextContent (s.Replace ("[Title]", "").Replace ("[/Title]", "") + "\n", fontSizeRef, actionListener, "ContentTitle", "ContentTitle", "ContentTitle"));
				else if (s.Trim ().StartsWith ("[IndexHeader"))
					createdContents.Add (CreateTextContent (LanguageManager.GetMessage ("INDEX_BTN") + "\n", fontSizeRef, actionListener, "ContentIndexHeader", "ContentIndexHeader", "ContentText"));
				else if (s.Trim ().StartsWith ("[IndexSDName"))
					createdContents.Add (CreateTextContent (s.Replace ("[IndexSDName]", "").Replace ("[/IndexSDName]", "") + "\n", fontSizeRef, actionListener, "ContentSDName", "ContentSDName", "ContentText"));
				else if (s.Trim ().StartsWith ("[IndexLesson"))
					createdContents.Add (CreateTextContent ("\n" + s.Replace ("[IndexLesson]", "").Replace ("[/IndexLesson]", "") + "\n", fontSizeRef, actionListener, "ContentIndexLesson", "ContentIndexLesson", "ContentText"));
				else if (s.Trim ().StartsWith ("[IndexPart"))
					createdContents.Add (CreateTextContent (s.Replace ("[IndexPart]", "").Replace ("[/IndexPart]", "") + "\n", fontSizeRef, actionListener, "ContentIndexPart", "ContentIndexPart", "ContentText"));
				else if (s.Trim ().StartsWith ("[IndexStep")) {
					// An action of "selectStep:3" gives the object name "ContentIndexStep:3".
					// Without an action, the name ends at the colon.
					string stepIndex = FindUniqueAction (s).Replace ("selectStep:", "");
					createdContents.Add (CreateTextContent (s.Replace ("[IndexStep]", "").Replace ("[/IndexStep]", "") + "\n", fontSizeRef, actionListener, "ContentIndexStep", "ContentIndexStep", "ContentIndexStep:" + stepIndex));
				}
				else if (s.Trim ().StartsWith ("[PageBreak]"))
					createdContents.Add (CreateLineBreak ());
				else if (s.Trim ().StartsWith ("[Image]")) {
					// An empty text block follows the image, and the same happens after a table,
					// to leave space below it.
					createdContents.Add (CreateImageContent (s.Replace ("[Image]", "").Replace ("[/Image]", ""), actionListener));
					createdContents.Add (CreateTextContent ("\n", fontSizeRef, actionListener));
				} else if (s.Trim ().StartsWith ("[Table]")) {
					string tableText = "";
					// Consumes lines up to and including the "[/Table]" line, so the outer loop's
					// i++ moves past the table. The line breaks are not kept, so a row may span
					// lines. The check finds "[/Table]" anywhere in a line, so a table may open and
					// close on one line; without a "[/Table]" the table runs to the end of the text.
					while(i < senteces.Length && !(senteces[i].Contains("[/Table]"))){
						tableText += senteces[i];
						i++;
					}
					if (i < senteces.Length)
						tableText += senteces[i];
					createdContents.Add (CreateTableContent (tableText, actionListener));
					createdContents.Add (CreateTextContent ("\n", fontSizeRef, actionListener));
				}
				else if(s.Trim().StartsWith("[Slider")){
					
						// A "[Prefab:name]" field on the line replaces the default prefab. Each
						// "(.+?)\]" pattern stops at the first "]", so no field value can hold
						// one.
						var infoSlider = Instantiate (StyleManager.GetResource<GameObject>(GetPrefab (s, "MOInfoSlider")));	
						infoSlider.name = "SliderInfo";

						// Default Value
						Regex InitTagRegex = new Regex("\\[Init:(.+?)\\]");
						// A slider line must carry "[Init:number]"; without it the empty group
						// makes float.Parse throw. The parse uses the invariant culture, so the
						// decimal separator is always a point.
						float sliderValue = float.Parse(  InitTagRegex.Match(s.Trim()).Groups [1].ToString (), System.Globalization.CultureInfo.InvariantCulture );
						infoSlider.GetComponent<Slider> ().value = sliderValue;

						// Unique Slider Name
						Regex regex = new Regex("\\[Slider:(.+?)\\]");
						string sliderName = regex.Match(s.Trim()).Groups[1].ToString();
						createdContents.Add(infoSlider.GetComponent<RectTransform>());
						// The name from "[Slider:name]" replaces the temporary one. If that field
						// is missing, the name becomes empty.
						infoSlider.name = sliderName;				
				}
				else if(s.Trim().StartsWith("[Checkbox")){
					var infoCheckbox = Instantiate (StyleManager.GetResource<GameObject>(GetPrefab (s, "MOInfoCheckbox")));	
					infoCheckbox.name = "CheckInfo";
					
					// Default Value
					Regex InitTagRegex = new Regex("\\[Init:(.+?)\\]");
					// bool.Parse accepts only "true" or "false", in any case. Any other value, or
					// a missing [Init:…] field, throws.
					bool checkboxValue = bool.Parse(  InitTagRegex.Match(s.Trim()).Groups [1].ToString () );
					infoCheckbox.GetComponent<Toggle> ().isOn = checkboxValue;

					Regex TitleTagRegex = new Regex("\\[Title:(.+?)\\]");
					// The label comes from "[Title:…]". This is unlike the "[Title]" block tag,
					// which only matches with the closing bracket right after the word.
					infoCheckbox.GetComponentInChildren<Text> ().text = TitleTagRegex.Match(s.Trim()).Groups [1].ToString ();

					// Unique Checkbox Name
					Regex regex = new Regex("\\[Checkbox:(.+?)\\]");
					string checkboxName = regex.Match(s.Trim()).Groups[1].ToString();
					createdContents.Add(infoCheckbox.GetComponent<RectTransform>());
					infoCheckbox.name = checkboxName;				
				}
				else
					Debug.Log ("[ContentCreatorFromText] Invalid tag found: " + s.Trim ());
				
			} else if (s.Trim() == "") {
				if (basicText != "") {
					createdContents.Add (CreateTextContent (basicText, fontSizeRef, actionListener));
					basicText = "";
				}
			} else
				basicText += s.Trim() + "\n";
		}


		// This flushes the last block when the text does not end in a blank line or a tag line.
		if (basicText != "")
			createdContents.Add (CreateTextContent (basicText, fontSizeRef, actionListener, "ContentText", "ContentTextWithAction", "ContentText"));

		return createdContents;
	}

	/// <summary>
	/// A text with exactly one action uses actionPrefabName and gets a button. goName only sets the
	/// object's name.
	/// </summary>
	static RectTransform CreateTextContent(string text, RectTransform fontSizeRef, UnityEngine.Events.UnityAction<string> actionListener, string prefabName = "ContentText", string actionPrefabName = "ContentTextWithAction", string goName = "ContentText"){

		// remove the action to not appear on screen
		string textWithoutAction = text;
		string uniqueAction = FindUniqueAction (text);
		if (uniqueAction != "")
			textWithoutAction = text.Replace ("[Action]" + uniqueAction + "[/Action]", "");

		GameObject textObject = null;
		if (uniqueAction == "")
			textObject = Instantiate (StyleManager.GetResource<GameObject> (prefabName));
		else
			textObject = Instantiate (StyleManager.GetResource<GameObject> (actionPrefabName));
		
		textObject.name = goName;			
		
		textObject.GetComponentInChildren<CopyFontSize> ().referenceHeight = fontSizeRef;
		// The font size is the reference height times the prefab's multiply, truncated. For
		// example, height 40 and multiply 0.45 give 18.
		textObject.GetComponentInChildren<Text> ().fontSize = (int)(fontSizeRef.rect.height * textObject.GetComponentInChildren<CopyFontSize> ().multiply);
		textObject.GetComponentInChildren<Text> ().text = textWithoutAction;

		if (textObject.GetComponent<ContentTextLayoutAdjuster> () != null)
			textObject.GetComponent<ContentTextLayoutAdjuster> ().CalculateOffset ();

		if (uniqueAction != "")
			AddUniqueActionButton (uniqueAction, textObject, textObject.GetComponentInChildren<Text> (), actionListener);

		return textObject.GetComponent<RectTransform> ();
	}

	static RectTransform CreateImageContent(string source, UnityEngine.Events.UnityAction<string> actionListener){
		
		// remove the action to not appear on screen
		string sourceWithoutAction = source;
		string uniqueAction = FindUniqueAction (source);
		if (uniqueAction != "")
			sourceWithoutAction = source.Replace ("[Action]" + uniqueAction + "[/Action]", "");
		
		GameObject imageObject = Instantiate (StyleManager.GetResource<GameObject>("ContentImage"));
		imageObject.name = "ContentImage";			
		// The text left after removing the action is used as the sprite's load path.
		imageObject.GetComponent<Image> ().sprite = ZalreviaResources.Load<Sprite> (sourceWithoutAction);
		imageObject.GetComponent<ContentImageSizeController>().SetPreferedSize();
		if (uniqueAction != "")
			AddUniqueActionButton (uniqueAction, imageObject, imageObject.GetComponent<Image> (), actionListener);

		return imageObject.GetComponent<RectTransform> ();
	}

	static RectTransform CreateLineBreak(){
		
		GameObject pageBreakObject = Instantiate (StyleManager.GetResource<GameObject>("PageBreak"));

		return pageBreakObject.GetComponent<RectTransform> ();
	}

	static RectTransform CreateTableContent(string source, UnityEngine.Events.UnityAction<string> actionListener){
		string trimedSource = source.Replace ("[Table]", "").Replace ("[/Table]", "");

		// Find cells
		List<List<string>> allRows = new List<List<string>>();
		int maxRowLength = 0;
		// The line breaks were dropped when the table lines were joined, so "." in these patterns
		// never meets a newline.
		MatchCollection rowRegexMatches = new Regex("\\[tr\\](.+?)\\[/tr\\]").Matches(trimedSource);
		for(int i = 0; i < rowRegexMatches.Count; i++){
			List<string> actualRow = new List<string>();
			MatchCollection cellRegexMatches = new Regex("\\[td\\](.+?)\\[/td\\]").Matches(rowRegexMatches[i].Groups[1].ToString());

			for (int j = 0; j < cellRegexMatches.Count; j++) 
				actualRow.Add (cellRegexMatches [j].Groups [1].ToString ());

			// The widest row sets the column count. With rows of 3 and 2 cells, the grid gets 3
			// columns and the short row is padded with one empty cell, so later rows stay aligned.
			if (actualRow.Count > maxRowLength)
				maxRowLength = actualRow.Count;
			
			allRows.Add (actualRow);
		}

		// Create grid table
		GameObject tableGrid = Instantiate (StyleManager.GetResource<GameObject>("ContentTable"));
		tableGrid.GetComponent<GridLayoutGroup> ().constraintCount = maxRowLength;
		tableGrid.name = "ContentTable";
		RectTransform tableGridTransform = tableGrid.GetComponent<RectTransform> ();

		// Add cells
		bool title = true;
		foreach (List<string> row in allRows) {
			for (int i = 0; i < maxRowLength; i++) {
				string cellText = "";
				if (row.Count > i)
					cellText = row [i];

				CreateTableCellContent (cellText,  actionListener, title).transform.SetParent (tableGridTransform, false);		
			}
			// Only the first row is styled as the header.
			title = false;
		}
		tableGrid.GetComponent<ContentGridSizeAdjuster>().SetPreferedSize();
		return tableGridTransform;
	}

	static RectTransform CreateTableCellContent(string text, UnityEngine.Events.UnityAction<string> actionListener, bool title = false){
		
		// remove the action to not appear on screen
		string textWithoutAction = text;
		string uniqueAction = FindUniqueAction (text);
		if (uniqueAction != "")
			textWithoutAction = text.Replace ("[Action]" + uniqueAction + "[/Action]", "");
		
		GameObject textObject = Instantiate (StyleManager.GetResource<GameObject>("ContentTableCell"));			
		
		textObject.name = "Cell";			
		
		textObject.GetComponentInChildren<CopyFontSize> ().referenceHeight = SideHtmlContentManager.instance.GetFontSizeReference();
		// Unlike text blocks, cells use the raw reference height as font size, with no multiplier.
		textObject.GetComponentInChildren<Text> ().fontSize = (int)SideHtmlContentManager.instance.GetFontSizeReference().rect.height;
		textObject.GetComponentInChildren<Text> ().text = textWithoutAction;

		if (title) {
			// Only children named "Background" are recolored. The header text turns white so it
			// stands out against them.
			foreach (Image img in textObject.GetComponentsInChildren<Image>()) {
				if (img.gameObject.name == "Background") {
					img.color = new Color (109 / 255.0f, 126 / 255.0f, 135 / 255.0f);
				}
			}
			textObject.GetComponentInChildren<Text> ().color = Color.white;
		}

		if (uniqueAction != "")
			AddUniqueActionButton (uniqueAction, textObject, textObject.GetComponentInChildren<Text> (), actionListener);

		return textObject.GetComponent<RectTransform> ();
	}	

	static string FindUniqueAction(string orig){
		string action = "";
		// The Contains check skips the regex on most lines. Zero matches and several matches both
		// return "", so a block with two actions gets no button and still shows both markers.
		if (orig.Contains ("[Action]")) {
			MatchCollection regexMatches = new Regex("\\[Action\\](.+?)\\[/Action\\]").Matches(orig);
			if (regexMatches.Count == 1) {
				action = regexMatches[0].Groups[1].ToString();
			}
		}
		return action;
	}

	static void AddUniqueActionButton(string action, GameObject target, Graphic targetGraphic, UnityEngine.Events.UnityAction<string> actionListener){
		Button button = target.AddComponent<Button> ();
		Navigation nav = Navigation.defaultNavigation;
		// Turning off navigation keeps keyboard and controller selection from landing on these
		// content buttons.
		nav.mode = Navigation.Mode.None;

		button.navigation = nav;
			
		if(targetGraphic != null)
			button.targetGraphic = targetGraphic;

		// The lambda captures this call's action, so each button reports its own string.
		if (actionListener == null)
			button.onClick.AddListener (() => SideHtmlContentManager.instance.ExecuteUniqueAction (action));		
		else
			button.onClick.AddListener (() => actionListener (action));		
	}


	//Used to specify a different prefab to show the content generated by the text
	static string GetPrefab(string line, string defaultPrefab)
	{
		if (line.Contains ("[Prefab")) 
		{
			Regex regex = new Regex("\\[Prefab:(.+?)\\]");

			// A line with "[Prefab" but no "[Prefab:…]" match returns "", not the default.
			return regex.Match(line.Trim()).Groups [1].ToString ();
		}
		return defaultPrefab;
	}

	static string GetMessage(string line)
	{
		if (line.Contains ("[Message")) 
		{
			Regex regex = new Regex("\\[Message:(.+?)\\]");
			return regex.Match(line.Trim()).Groups [1].ToString ();
		}
		return "";
	}
}
