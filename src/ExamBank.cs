/*
 * Loads an exam definition from an XML resource. The root Exam element holds Title, an optional
 * Author and a Questions element whose Question children are parsed by Question.ReadNode. If the
 * resource is missing, the method logs and returns with only fileName set. Load appends to
 * questions, so loading twice duplicates them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[Serializable]
public class ExamBank
{
	public static readonly string titleId = "Title";

	public static readonly string authorId = "Author";

	public static readonly string questionsId = "Questions";

	public static readonly string questionId = "Question";

	public static readonly string root = "Exam";

	public string id;

	public string author;

	public List<Question> questions = new List<Question>();

	public string fileName;

	public void Load(string fileName)
	{
		this.fileName = fileName;
		TextAsset textAsset = ZalreviaResources.Load<TextAsset>(fileName);
		if (textAsset == null)
		{
			Debug.Log("File not found");
			return;
		}
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.LoadXml(textAsset.text);
		XmlNode xmlNode = xmlDocument[ExamBank.root];
		this.id = xmlNode[ExamBank.titleId].InnerText;
		if (xmlNode[ExamBank.authorId] != null)
		{
			this.author = xmlNode[ExamBank.authorId].InnerText;
		}
		foreach (XmlNode questionNode in xmlNode[ExamBank.questionsId].SelectNodes(ExamBank.questionId))
		{
			this.questions.Add(Question.ReadNode(questionNode));
		}
	}
}
