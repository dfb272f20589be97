/*
 * A hand-driven test panel that builds analytics records from UI input and registers them with the
 * history controllers. Start fills default field values and calls NewInstance, which creates a
 * data controller and three history controllers that all share its analyticsData object. Slider
 * values reach the records only through their label texts. UpdateSliders must therefore run before
 * SubmitStepUse, SubmitToolUse or GenerateRandomUses, which strip the unit suffix back off those
 * labels. Releasing Right Control pushes every registered history into the data controller and
 * writes it to a file keyed by the device ID.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

public class AnalyticsUser : MonoBehaviour
{
	public InputField productKey;

	public InputField productKeyID;

	public InputField macAddress;

	public List<Toggle> platforms;

	public List<Toggle> appNames;

	public GridLayoutGroup appGrid;

	/// <summary>
	/// Cached by Start so that Update can read the grid's height every frame without looking it up
	/// again.
	/// </summary>
	private RectTransform gridTransform;

	public Text stepUseSceneName;

	public Slider stepUseSceneSlider;

	public Text stepUseStepID;

	public Slider stepUseStepSlider;

	public InputField stepUseTrackName;

	public Text stepUseTime;

	public Slider stepUseTimeSlider;

	public InputField stepUseDate;

	public Text stepUseHour;

	public Slider stepUseHourSlider;

	public Text toolSceneName;

	public Slider toolSceneSlider;

	public Text toolStepID;

	public Slider toolStepSlider;

	public Text toolType;

	public Slider toolTypeSlider;

	/// <summary>
	/// Indexed by the floored value of toolTypeSlider, so that slider's range must stay within 0 to
	/// 8 or UpdateSliders throws.
	/// </summary>
	private readonly string[] toolTypes = new string[]
	{
		"Unknown",
		"FreeHand",
		"Writer",
		"ObjectMenu",
		"Joystick",
		"LaserPointer",
		"Save",
		"Load",
		"ResolutionChange"
	};

	public Text toolTime;

	public Slider toolTimeSlider;

	public InputField toolDate;

	public Text toolHour;

	public Slider toolHourSlider;

	public Toggle randAppName;

	public Toggle randUserInfo;

	public Toggle randSceneStep;

	public InputField initDate;

	public InputField endDate;

	public Text randUseCount;

	public Slider randUseCountSlider;

	public AnalyticsDataController analyticsDataController;

	public ActionHistoryController actionHistoryController;

	public ToolHistoryController toolHistoryController;

	public EventHistoryController eventHistoryController;

	private void Start()
	{
		// Must come before the first Update, which reads gridTransform.
		gridTransform = appGrid.GetComponent<RectTransform>();
		// The argument is ignored; this call sets every slider label from the sliders' starting
		// values.
		UpdateSliders(0f);
		productKey.text = "YOUR_PRODUCT_KEY";
		productKeyID.text = "1";
		macAddress.text = AnalyticsHelper.GetUniqueDeviceID();
		stepUseTrackName.text = "default";
		// The same day-first string is copied into all four date fields, so they start equal.
		stepUseDate.text = DateTime.Now.ToString("dd/MM/yyyy");
		toolDate.text = stepUseDate.text;
		initDate.text = stepUseDate.text;
		endDate.text = stepUseDate.text;
		// Runs last, so the controllers exist before any submit button or key press can use them.
		NewInstance();
	}

	private void Update()
	{
		// Sizes the cells so that three rows fill the grid's height and each cell is six times
		// wider than it is tall. A 300 px tall grid gives 600 by 100 cells.
		float cellSize = gridTransform.rect.height / 3f;
		appGrid.cellSize = new Vector2(cellSize * 6f, cellSize);
		// GetKeyUp is true only in the frame the key is released, so one press writes one file.
		if (Input.GetKeyUp(KeyCode.RightControl))
		{
			analyticsDataController.updateAnalyticsData(actionHistoryController.actionsHistories, toolHistoryController.toolsHistories, eventHistoryController.eventsHistories);
			analyticsDataController.sendToFile(AnalyticsHelper.GetUniqueDeviceID());
		}
	}

	/// <summary>
	/// Replaces all four controllers. The histories registered before the call are no longer
	/// reachable through these fields.
	/// </summary>
	public void NewInstance()
	{
		analyticsDataController = new AnalyticsDataController();
		actionHistoryController = new ActionHistoryController(analyticsDataController.analyticsData);
		toolHistoryController = new ToolHistoryController(analyticsDataController.analyticsData);
		eventHistoryController = new EventHistoryController(analyticsDataController.analyticsData);
	}

	/// <summary>
	/// The parameter is unused and every slider is read directly, so any single slider's change
	/// refreshes all labels.
	/// </summary>
	public void UpdateSliders(float value)
	{
		stepUseSceneName.text = "Scene" + this.stepUseSceneSlider.value;
		stepUseStepID.text = "Step" + this.stepUseStepSlider.value;
		stepUseTime.text = this.stepUseTimeSlider.value + " min";
		stepUseHour.text = this.stepUseHourSlider.value + " hrs";
		toolSceneName.text = "Scene" + this.toolSceneSlider.value;
		toolStepID.text = "Step" + this.toolStepSlider.value;
		// Floors the slider value to pick the type name, so 2.7 gives index 2, "Writer".
		toolType.text = this.toolTypes[Mathf.FloorToInt(this.toolTypeSlider.value)];
		toolTime.text = this.toolTimeSlider.value + " min";
		toolHour.text = this.toolHourSlider.value + " hrs";
		randUseCount.text = this.randUseCountSlider.value + " uses";
	}

	public void SubmitStepUse()
	{
		string uniqueProductKey = this.productKey.text;
		string productKeyID = this.productKeyID.text;
		string macAddress = this.macAddress.text;
		string application = "";
		// If several toggles are on, the last one in the list wins; if none is on, the name stays
		// empty.
		foreach (Toggle toggle in this.appNames)
		{
			if (toggle.isOn)
			{
				application = toggle.gameObject.name;
			}
		}
		string platform = "";
		foreach (Toggle platformToggle in this.platforms)
		{
			if (platformToggle.isOn)
			{
				platform = platformToggle.gameObject.name;
			}
		}
		string stepID = this.stepUseStepID.text;
		string scene = this.stepUseSceneName.text;
		string trackName = this.stepUseTrackName.text;
		// The number comes from the label, not the slider: "12 min" becomes "12" and then 12. A
		// label such as "12.5" makes Convert.ToInt64 throw FormatException.
		string time = this.stepUseTime.text.Replace(" min", "");
		long elapsedTime = Util.TransformMinInMiliSeconds(Convert.ToInt64(time));
		// Scene and step labels join into one path, for example "Scene3/Step2".
		string step = scene + "/" + stepID;
		string hour = this.stepUseHour.text.Replace(" hrs", "");
		string timeStamp = Util.ParseDate(this.stepUseDate.text, hour);
		ActionHistory actionHistory = new ActionHistory(application, uniqueProductKey, step, elapsedTime, timeStamp, "");
		// The track name is set after construction; the constructor receives an empty final
		// argument.
		actionHistory.track = trackName;
		this.actionHistoryController.newRegisterAction(actionHistory);
		Debug.Log(string.Concat(new string[]
		{
			"User product key: ",
			"<hidden>",
			"\n",
			"Key ID: ",
			productKeyID,
			"\n",
			"MAC Address: ",
			macAddress,
			"\n",
			"Platform: ",
			platform,
			"\n",
			"Application: ",
			application,
			"\n",
			"Scene: ",
			scene,
			"\n",
			"Step: ",
			stepID,
			"\n",
			"Track: ",
			trackName,
			"\n",
			"Use time: ",
			time,
			"\n",
			"Date: ",
			timeStamp,
			"\n",
			"Hour: ",
			this.stepUseHour.text,
			"\n"
		}));
	}

	public void SubmitToolUse()
	{
		string uniqueProductKey = this.productKey.text;
		string productKeyID = this.productKeyID.text;
		string macAddress = this.macAddress.text;
		string application = "";
		foreach (Toggle toggle in this.appNames)
		{
			if (toggle.isOn)
			{
				application = toggle.gameObject.name;
			}
		}
		string platform = "";
		foreach (Toggle platformToggle in this.platforms)
		{
			if (platformToggle.isOn)
			{
				platform = platformToggle.gameObject.name;
			}
		}
		string stepID = this.toolStepID.text;
		string scene = this.toolSceneName.text;
		string step = scene + "/" + stepID;
		string type = this.toolType.text;
		string time = this.toolTime.text.Replace(" min", "");
		long elapsedTime = Util.TransformMinInMiliSeconds(Convert.ToInt64(time));
		string hour = this.toolHour.text.Replace(" hrs", "");
		string timeStamp = Util.ParseDate(this.toolDate.text, hour);
		// Each submission records a count of 1 for the tool.
		ToolHistory toolHistory = new ToolHistory(uniqueProductKey, application, step, elapsedTime, 1, timeStamp, type);
		this.toolHistoryController.newRegisterTool(toolHistory);
		Debug.Log(string.Concat(new string[]
		{
			"User product key: ",
			"<hidden>",
			"\n",
			"Key ID: ",
			productKeyID,
			"\n",
			"MAC Address: ",
			macAddress,
			"\n",
			"Platform: ",
			platform,
			"\n",
			"Application: ",
			application,
			"\n",
			"Scene: ",
			scene,
			"\n",
			"Step: ",
			stepID,
			"\n",
			"Type: ",
			type,
			"\n",
			"Use time: ",
			time,
			"\n",
			"Date: ",
			timeStamp,
			"\n",
			"Hour: ",
			hour,
			"\n"
		}));
	}

	public void GenerateRandomUses()
	{
		bool randomApp = this.randAppName.isOn;
		bool randomUserInfo = this.randUserInfo.isOn;
		bool randomSceneStep = this.randSceneStep.isOn;
		string initDate = this.initDate.text;
		string endDate = this.endDate.text;
		// Reads the count back from its label, so "25 uses" gives 25.
		int count = Convert.ToInt32(this.randUseCount.text.Replace(" uses", ""));
		MultipleDatas multipleData = new MultipleDatas();
		for (int i = 0; i < count; i++)
		{
			string application = "";
			// When randomizing, null is passed instead of the selected name; the same holds for
			// the scene/step paths and the auth key below.
			if (!randomApp)
			{
				foreach (Toggle toggle in this.appNames)
				{
					if (toggle.isOn)
					{
						application = toggle.gameObject.name;
					}
				}
			}
			else
			{
				application = null;
			}
			string stepUse = (!randomSceneStep) ? (this.stepUseSceneName.text + "/" + this.stepUseStepID.text) : null;
			string toolUse = (!randomSceneStep) ? (this.toolSceneName.text + "/" + this.toolStepID.text) : null;
			// productKeyID must parse as an int, or Convert.ToInt32 throws.
			AuthKey authKey = (!randomUserInfo) ? new AuthKey(Convert.ToInt32(this.productKeyID.text), this.productKey.text) : null;
			// Each pass registers one action history and one tool history, so a count of 25 adds
			// 50 records.
			ActionHistory actionHistory = multipleData.generateActionHistory(stepUse, this.stepUseTrackName.text, initDate, endDate, authKey, application);
			this.actionHistoryController.newRegisterAction(actionHistory);
			ToolHistory toolHistory = multipleData.generateToolHistory(toolUse, this.toolType.text, initDate, endDate, authKey, application);
			this.toolHistoryController.newRegisterTool(toolHistory);
		}
		Debug.Log(string.Concat(new string[]
		{
			"Should generate random uses: ",
			count.ToString(),
			"\n",
			"Randomize app name: ",
			randomApp.ToString(),
			"\n",
			"Randomize user info: ",
			randomUserInfo.ToString(),
			"\n",
			"Randomize scene and step: ",
			randomSceneStep.ToString(),
			"\n",
			"Init date: ",
			initDate,
			"\n",
			"End date: ",
			endDate,
			"\n"
		}));
	}
}
