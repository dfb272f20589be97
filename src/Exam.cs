/*
 * Builds one sitting of an exam from an ExamBank. The bank's questions are copied, filtered by tag
 * and randomly cut down to the requested count, then optionally shuffled. An empty Response is
 * created for each question. Responses are keyed by the Question object itself; MarkAlternative
 * records choices and PrintExam logs questions through LanguageManager texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Exam
{
	public ExamBank bank;

	public List<Question> questions = new List<Question>();

	public Dictionary<Question, Exam.Response> responses = new Dictionary<Question, Exam.Response>();

	public Exam(ExamBank bank, int questionCount, bool randomOrder = true, bool randomAlternativeOrder = false, string requiredTag = "")
	{
		this.bank = bank;
		this.questions = new List<Question>();
		this.responses = new Dictionary<Question, Exam.Response>();
		// The clamp uses the whole bank before tag filtering. A bank of 10 asked for 15 gives 10,
		// and if the tag leaves fewer questions, the excess is negative and nothing is dropped.
		questionCount = Mathf.Clamp(questionCount, 0, bank.questions.Count);
		this.questions.AddRange(bank.questions.ToArray());
		if (requiredTag != "")
		{
			int i = 0;
			while (i < this.questions.Count)
			{
				if (this.questions[i].tags.Contains(requiredTag))
				{
					i++;
				}
				else
				{
					this.questions.RemoveAt(i);
				}
			}
		}
		// Drops random entries until the count fits; the survivors keep the bank's order unless
		// randomOrder shuffles them.
		int excess = this.questions.Count - questionCount;
		for (int j = 0; j < excess; j++)
		{
			int dropIndex = UnityEngine.Random.Range(0, this.questions.Count);
			this.questions.RemoveAt(dropIndex);
		}
		if (randomOrder)
		{
			for (int k = 0; k < this.questions.Count; k++)
			{
				// Swaps each position with a random one, which may be itself.
				int swapIndex = UnityEngine.Random.Range(0, this.questions.Count);
				Question swapped = this.questions[swapIndex];
				this.questions[swapIndex] = this.questions[k];
				this.questions[k] = swapped;
			}
			if (randomAlternativeOrder)
			{
				// Alternatives are shuffled in place on the shared Question objects, so the bank's
				// lists change order too. This only happens when randomOrder is also true.
				foreach (Question question in this.questions)
				{
					for (int l = 0; l < question.alternatives.Count; l++)
					{
						int altIndex = UnityEngine.Random.Range(0, question.alternatives.Count);
						Question.Alternative swappedAlt = question.alternatives[altIndex];
						question.alternatives[altIndex] = question.alternatives[l];
						question.alternatives[l] = swappedAlt;
					}
				}
			}
		}
		foreach (Question question in this.questions)
		{
			// Dictionary.Add throws if the same Question object appears twice in the bank.
			this.responses.Add(question, new Exam.Response());
		}
	}

	public void PrintExam()
	{
		Debug.Log(string.Concat(new string[]
		{
			"Exam ",
			this.bank.id,
			" by ",
			this.bank.author,
			":"
		}));
		foreach (Question question in this.questions)
		{
			Debug.Log("*********************    " + this.GetText(question.id) + "     *********************");
			int number = 1;
			foreach (Question.Alternative alternative in question.alternatives)
			{
				string markedSign = " ";
				if (this.responses[question].markedTrue.Contains(alternative))
				{
					markedSign = "x";
				}
				string correctSign = "";
				if (alternative.correct)
				{
					correctSign = "*";
				}
				Debug.Log(string.Concat(new object[]
				{
					number,
					") ",
					this.GetText(alternative.id),
					"(",
					markedSign,
					")",
					correctSign
				}));
				number++;
			}
		}
	}

	public string GetText(string id)
	{
		// Strips the "Exams/" prefix to get the message file name, so "Exams/Safety" gives
		// "Safety".
		return LanguageManager.GetMessage(this.bank.fileName.Replace("Exams/", ""), id, "Exams");
	}

	/// <summary>
	/// With onlyOneTrue, a mark clears every other mark, like a radio group; otherwise marks build
	/// up without duplicates. The question must belong to this exam, or the dictionary lookup
	/// throws KeyNotFoundException.
	/// </summary>
	public void MarkAlternative(Question question, Question.Alternative alternative, bool value, bool onlyOneTrue = true)
	{
		Exam.Response response = this.responses[question];
		if (value)
		{
			if (onlyOneTrue)
			{
				response.markedTrue.Clear();
				response.markedTrue.Add(alternative);
			}
			else if (!response.markedTrue.Contains(alternative))
			{
				response.markedTrue.Add(alternative);
			}
		}
		else if (response.markedTrue.Contains(alternative))
		{
			response.markedTrue.Remove(alternative);
		}
	}

	public class Response
	{
		public List<Question.Alternative> markedTrue;

		public Response()
		{
			this.markedTrue = new List<Question.Alternative>();
		}
	}
}
