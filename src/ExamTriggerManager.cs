/*
 * Maps step ids to exam ids from a per-scene XML resource and shows a top-menu exam button when
 * the selected step has a trigger. When the popup is confirmed, it opens the quiz canvas with that
 * exam. It is a lazily created singleton, and StartUp forces its creation. StepWasSelected sets
 * the button's visibility and currentExamID. The button opens a popup built once, and its OkBtn
 * calls StartExam, which reads currentExamID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExamTriggerManager : MonoBehaviour
{
	private static ExamTriggerManager _instance;

	/// <summary>
	/// Key is a step element's inner XML; value is its trigger's id attribute.
	/// </summary>
	private Dictionary<string, string> examIDByStep;

	private GameObject btnExam;

	private GameObject popUp;

	/// <summary>
	/// Empty when the selected step has no trigger.
	/// </summary>
	private string currentExamID = "";

	private static ExamTriggerManager instance
	{
		get
		{
			return ExamTriggerManager.Instance();
		}
	}

	/// <summary>
	/// Parenting under InterfaceInitializer requires that object to exist when this first runs.
	/// </summary>
	private static ExamTriggerManager Instance() {
		if (ExamTriggerManager._instance == null) {
			GameObject gameObject = new GameObject("ExamTriggerManager");
			ExamTriggerManager._instance = gameObject.AddComponent<ExamTriggerManager>();
			ExamTriggerManager._instance.Initialize();
			gameObject.GetComponent<Transform>().parent = InterfaceInitializer.instance.gameObject.transform;
		}
		return ExamTriggerManager._instance;
	}

	public static void StartUp() {
		ExamTriggerManager.Instance();
	}

	private void Initialize() {
		this.examIDByStep = new Dictionary<string, string>();
		// The level name is appended, so level "Lab1" reads "Translation/ExamTriggersLab1". A
		// missing file leaves the map empty, and the button is never shown.
		TextAsset textAsset = ZalreviaResources.Load<TextAsset>("Translation/ExamTriggers" + ZalreviaSceneManager.loadedLevelName);
		if (textAsset != null) {
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(textAsset.text);
			XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("trigger");
			for (int i = 0; i < elementsByTagName.Count; i++) {
				// Every trigger needs an id attribute, or reading Value throws
				// NullReferenceException.
				string value = elementsByTagName[i].Attributes["id"].Value;
				XmlNodeList childNodes = elementsByTagName[i].ChildNodes;
				for (int j = 0; j < childNodes.Count; j++) {
					if (childNodes[j].LocalName == "step") {
						// InnerXml is used as the key, so any whitespace inside a step element
						// must match the selected step id exactly.
						string innerXml = childNodes[j].InnerXml;
						// For a duplicate step, the first trigger is kept and later ones are
						// reported.
						if (this.examIDByStep.ContainsKey(innerXml)) {
							Debug.LogError(("More than one exam trigger for step " + innerXml + " ignored all but first."));
						}
						else {
							this.examIDByStep.Add(innerXml, value);
						}
					}
				}
			}
		}
		// The button starts hidden until StepWasSelected finds a trigger.
		this.btnExam = UnityEngine.Object.Instantiate<GameObject>(StyleManager.GetResource<GameObject>("ExamPopUpBtn"));
		this.btnExam.GetComponent<RectTransform>().SetParent(TopMenu.GetSpecialButtonsHolder(), false);
		this.btnExam.name = "PopUpExamBtn";
		this.btnExam.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.ShowExamPopUp));
		this.btnExam.SetActive(false);
	}

	private void ShowExamPopUp() {
		this.InitializePopUp();
		this.popUp.SetActive(true);
	}

	public static void StepWasSelected(string stepId) {
		// Called statically, so the first call also creates the singleton.
		ExamTriggerManager.instance.btnExam.SetActive(ExamTriggerManager.instance.examIDByStep.ContainsKey(stepId));
		if (ExamTriggerManager.instance.examIDByStep.ContainsKey(stepId)) {
			ExamTriggerManager.instance.currentExamID = ExamTriggerManager.instance.examIDByStep[stepId];
		}
		else {
			ExamTriggerManager.instance.currentExamID = "";
		}
	}

	private void InitializePopUp() {
		// The popup and its listeners are built only on the first show, so later shows do not
		// stack handlers.
		if (!(this.popUp != null)) {
			this.popUp = UnityEngine.Object.Instantiate<GameObject>(StyleManager.GetResource<GameObject>("ExamPopUp"));
			this.popUp.name = "ExamPopUp";
			this.popUp.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
			RectTransform[] componentsInChildren = this.popUp.GetComponentsInChildren<RectTransform>(true);
			for (int i = 0; i < componentsInChildren.Length; i++) {
				RectTransform rectTransform = componentsInChildren[i];
				// The root named ExamPopUp also closes the popup, which needs a Button on the
				// root, or GetComponent returns null and the call throws.
				if (rectTransform.gameObject.name == "CancelBtn" || rectTransform.gameObject.name == "ExamPopUp") {
					rectTransform.gameObject.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.HidePopup));
				}
				if (rectTransform.gameObject.name == "OkBtn") {
					rectTransform.gameObject.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(this.StartExam));
				}
			}
		}
	}

	private void StartExam() {
		this.HidePopup();
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(StyleManager.GetResource<GameObject>("QuizzGameCanvas"));
		gameObject.name = "GameShowExamCanvas";
		gameObject.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
		gameObject.GetComponent<ExamGameShowHandler>().examName = this.currentExamID;
		// Each triggered exam is sized to three questions.
		gameObject.GetComponent<ExamGameShowHandler>().sizeInQuestions = 3;
		gameObject.SetActive(true);
	}

	private void HidePopup() {
		this.popUp.SetActive(false);
	}
}
