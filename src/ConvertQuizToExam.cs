using System;
using System.Xml;
using UnityEngine;

public class ConvertQuizToExam : MonoBehaviour
{
	private string messagePrefix = "<message id=\"QX\"><language type=\"PT\">";

	private string messageSulfix = "</language></message>\n";

	public TextAsset xmlText;

	public TextAsset questionSkel;

	public string tagOfQuestions = "part1";

	public int skip = 1;

	/// <summary>
	/// Editor tool that logs questions of the old format in the skeleton layout; the output is only
	/// logged, not saved.
	/// </summary>
	[ContextMenu("Convert this")]
	public void DoIt()
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(this.xmlText.text);
		XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("Question");
		string text = "";
		for (int i = 0; i < elementsByTagName.Count; i++)
		{
			string text2 = this.questionSkel.text;
			string innerText = elementsByTagName[i].SelectSingleNode("rightAnswer").InnerText;
			innerText = innerText.Trim();
			// rightAnswer 0 to 4 marks alternative A to E as right; any other value leaves none
			// marked.
			if (innerText == "0")
			{
				text2 = text2.Replace("right=\"\">QXA", "right=\"true\">QXA");
			}
			if (innerText == "1")
			{
				text2 = text2.Replace("right=\"\">QXB", "right=\"true\">QXB");
			}
			if (innerText == "2")
			{
				text2 = text2.Replace("right=\"\">QXC", "right=\"true\">QXC");
			}
			if (innerText == "3")
			{
				text2 = text2.Replace("right=\"\">QXD", "right=\"true\">QXD");
			}
			if (innerText == "4")
			{
				text2 = text2.Replace("right=\"\">QXE", "right=\"true\">QXE");
			}
			// Runs after the right-answer replacements because it rewrites every "QX"; with skip 1
			// the first question becomes Q1.
			text2 = text2.Replace("QX", "Q" + (i + this.skip));
			text2 = text2.Replace("<Tag></Tag>", "<Tag>" + this.tagOfQuestions + "</Tag>");
			text2 += "\n";
			text2 += this.messagePrefix.Replace("QX", "Q" + (i + this.skip));
			text2 += elementsByTagName[i].SelectSingleNode("questionText").InnerText.Trim();
			text2 += this.messageSulfix;
			string[] array = new string[]
			{
				"A",
				"B",
				"C",
				"D",
				"E"
			};
			int num = 0;
			// At most five answers fit the A to E labels; a sixth makes the index go out of range.
			foreach (XmlNode xmlNode in elementsByTagName[i].SelectSingleNode("answers").SelectNodes("string"))
			{
				text2 += this.messagePrefix.Replace("QX", "Q" + (i + this.skip) + array[num]);
				text2 += xmlNode.InnerText.Trim();
				text2 += this.messageSulfix;
				num++;
			}
			text += text2;
		}
		Debug.Log(text);
	}
}
