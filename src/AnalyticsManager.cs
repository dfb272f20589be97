using System;
using AssemblyCSharp;
using UnityEngine;

public enum StepSelectType
{
	DirectClick,
	Navigation
}

public enum ToolType
{
	TextAnnotation,
	FreeAnnotation,
	SaveScene,
	LoadScene
}

/// <summary>
/// Records the app's use: each opened scene as an event, each selected step as a step use whose
/// time runs until the next scene or step, and each tool use on the current step. Every record
/// also goes to ZalreviaGoogleAnalyticsHandler, and the whole data is written to the analytics
/// file (the device id's file in persistentDataPath) after each one.
/// </summary>
public static class AnalyticsManager
{
	private static AnalyticsDataController dataController;

	private static ActionHistoryController actionController;

	private static ToolHistoryController toolController;

	private static EventHistoryController eventController;

	private static string currentScene = "";

	private static string currentStep = "";

	private static ActionHistory openStep;

	private static float openStepStart;

	public static void OnSelectScene(string scene)
	{
		Begin();
		openStep = null;
		currentScene = scene;
		currentStep = "";
		eventController.newRegisterEvent(new EventHistory(GlobalSettings.appName, "", "SceneLoad", scene, Util.FormatTimeStamp(DateTime.Now)));
		ZalreviaGoogleAnalyticsHandler.RegisterSceneLoad(scene);
		WriteFile();
	}

	/// <summary>
	/// The step is recorded as "scene/step", with how it was selected as its extra note.
	/// </summary>
	public static void OnSelectStep(string stepId, StepSelectType selectType)
	{
		Begin();
		currentStep = stepId;
		openStep = new ActionHistory(GlobalSettings.appName, "", currentScene + "/" + stepId, 0, Util.FormatTimeStamp(DateTime.Now), selectType.ToString());
		openStepStart = Time.time;
		actionController.newRegisterAction(openStep);
		ZalreviaGoogleAnalyticsHandler.RegisterEvent("Step", selectType.ToString(), openStep.step, 0);
		WriteFile();
	}

	public static void OnUseTool(ToolType tool)
	{
		Begin();
		string step = currentScene + "/" + currentStep;
		toolController.newRegisterTool(new ToolHistory("", GlobalSettings.appName, step, 0, 1, Util.FormatTimeStamp(DateTime.Now), tool.ToString()));
		ZalreviaGoogleAnalyticsHandler.RegisterEvent("Tool", tool.ToString(), step, 1);
		WriteFile();
	}

	/// <summary>
	/// Makes the data on first use and ends the time of the step shown so far.
	/// </summary>
	private static void Begin()
	{
		if (dataController == null)
		{
			dataController = new AnalyticsDataController();
			actionController = new ActionHistoryController(dataController.analyticsData);
			toolController = new ToolHistoryController(dataController.analyticsData);
			eventController = new EventHistoryController(dataController.analyticsData);
		}
		if (openStep != null)
		{
			openStep.elapsedTime = (long)Math.Round((Time.time - openStepStart) * 1000.0);
		}
	}

	/// <summary>
	/// A file that cannot be written loses no record: the data stays and goes out with the next.
	/// </summary>
	private static void WriteFile()
	{
		try
		{
			dataController.updateAnalyticsData(actionController.actionsHistories, toolController.toolsHistories, eventController.eventsHistories);
			dataController.sendToFile(AnalyticsHelper.GetUniqueDeviceID());
		}
		catch (Exception e)
		{
			Debug.LogWarning("Could not write the analytics file: " + e.Message);
		}
	}
}
