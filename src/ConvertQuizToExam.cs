/*
 * Runs from the Inspector context menu. It reads every Question element from xmlText and fills a
 * copy of the questionSkel template for each one. It then adds message entries for the question
 * text and for each answer, and logs all of the output as one string.
 */
using System;
using System.Xml;
using UnityEngine;

public class ConvertQuizToExam : MonoBehaviour
{
	/// <summary>
	/// The "QX" inside is replaced per entry, with the question id for the text and with the
	/// question id plus a letter for each answer.
	/// </summary>
	private string messagePrefix = "<message id=\"QX\"><language type=\"PT\">";

	private string messageSulfix = "</language></message>\n";

	public TextAsset xmlText;

	public TextAsset questionSkel;

	public string tagOfQuestions = "part1";

	public int skip = 1;

	[ContextMenu("Convert this")]
	public void DoIt()
	{
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(this.xmlText.text);
		XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("Question");
		string output = "";
		for (int i = 0; i < elementsByTagName.Count; i++)
		{
			string questionXml = this.questionSkel.text;
			string rightAnswer = elementsByTagName[i].SelectSingleNode("rightAnswer").InnerText;
			rightAnswer = rightAnswer.Trim();
			// An answer index of 0 to 4 marks alternative A to E by filling its empty right
			// attribute; any other value leaves no alternative marked.
			if (rightAnswer == "0")
			{
				questionXml = questionXml.Replace("right=\"\">QXA", "right=\"true\">QXA");
			}
			if (rightAnswer == "1")
			{
				questionXml = questionXml.Replace("right=\"\">QXB", "right=\"true\">QXB");
			}
			if (rightAnswer == "2")
			{
				questionXml = questionXml.Replace("right=\"\">QXC", "right=\"true\">QXC");
			}
			if (rightAnswer == "3")
			{
				questionXml = questionXml.Replace("right=\"\">QXD", "right=\"true\">QXD");
			}
			if (rightAnswer == "4")
			{
				questionXml = questionXml.Replace("right=\"\">QXE", "right=\"true\">QXE");
			}
			// Must follow the marking steps, because their search strings contain "QX". With skip
			// 1, the first question becomes Q1, so "QXA" turns into "Q1A".
			questionXml = questionXml.Replace("QX", "Q" + (i + this.skip));
			questionXml = questionXml.Replace("<Tag></Tag>", "<Tag>" + this.tagOfQuestions + "</Tag>");
			questionXml += "\n";
			questionXml += this.messagePrefix.Replace("QX", "Q" + (i + this.skip));
			questionXml += elementsByTagName[i].SelectSingleNode("questionText").InnerText.Trim();
			questionXml += this.messageSulfix;
			string[] letters = new string[]
			{
				"A",
				"B",
				"C",
				"D",
				"E"
			};
			int answerIndex = 0;
			// More than five answer strings run past the letters array and throw
			// IndexOutOfRangeException.
			foreach (XmlNode xmlNode in elementsByTagName[i].SelectSingleNode("answers").SelectNodes("string"))
			{
				questionXml += this.messagePrefix.Replace("QX", "Q" + (i + this.skip) + letters[answerIndex]);
				questionXml += xmlNode.InnerText.Trim();
				questionXml += this.messageSulfix;
				answerIndex++;
			}
			output += questionXml;
		}
		Debug.Log(output);
	}
}
