using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
public class ContentDebug
{
	[Fact]
	public void Dbg()
	{
		World.Reset();
		SceneManager.sceneBuilders["Poligonos"] = () =>
		{
			World.MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<MCam>();
			World.EventSystem();
			new GameObject("Managers").AddComponent<InterfaceInitializer>();
			new GameObject("HtmlManager").AddComponent<SideHtmlContentManager>();
		};
		SceneManager.LoadScene("Poligonos");
		PlayerLoop.RunFrames(15);
		TrackManager.SelectStepById("defPoligonos");
		PlayerLoop.RunFrames(2);
		foreach (Transform t in ContentMenu.GetContentHolder())
		{
			Vector3[] c = new Vector3[4]; ((RectTransform)t).GetWorldCorners(c);
			var results = new List<RaycastResult>();
			var ped = new PointerEventData(EventSystem.current) { position = World.ScreenCenter(t.gameObject) };
			EventSystem.current.RaycastAll(ped, results);
			Console.WriteLine("DBG " + t.name + " " + c[0] + " " + c[2] + " hit=" + (results.Count > 0 ? results[0].gameObject.name : "none") + " btn=" + (t.GetComponent<Button>() != null) + " " + t.GetComponent<Text>()?.text);
		}
		Transform last = ContentMenu.GetContentHolder().GetChild(6);
		World.Click(last.gameObject);
		Console.WriteLine("DBG step " + TrackManager.GetSelectedStep().Id);
	}
}
