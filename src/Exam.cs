using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One exam drawn from a bank, with an empty response per chosen question.
/// </summary>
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
		// The count is clamped to the whole bank, before tag filtering, so with a tag fewer
		// questions than asked may remain.
		questionCount = Mathf.Clamp(questionCount, 0, bank.questions.Count);
		this.questions.AddRange(bank.questions.ToArray());
		if (requiredTag != "")
		{
			int i = 0;
			// The index only moves on when the question is kept, because RemoveAt shifts the next
			// one into place.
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
		// Random removals until questionCount remain; e.g. 10 tagged questions and a count of 4
		// drop 6.
		int num = this.questions.Count - questionCount;
		for (int j = 0; j < num; j++)
		{
			int index = UnityEngine.Random.Range(0, this.questions.Count);
			this.questions.RemoveAt(index);
		}
		if (randomOrder)
		{
			for (int k = 0; k < this.questions.Count; k++)
			{
				int index2 = UnityEngine.Random.Range(0, this.questions.Count);
				Question value = this.questions[index2];
				this.questions[index2] = this.questions[k];
				this.questions[k] = value;
			}
			// Alternatives are only shuffled when the question order is too; this changes the
			// bank's own Question objects.
			if (randomAlternativeOrder)
			{
				foreach (Question current in this.questions)
				{
					for (int l = 0; l < current.alternatives.Count; l++)
					{
						int index3 = UnityEngine.Random.Range(0, current.alternatives.Count);
						Question.Alternative value2 = current.alternatives[index3];
						current.alternatives[index3] = current.alternatives[l];
						current.alternatives[l] = value2;
					}
				}
			}
		}
		using (List<Question>.Enumerator enumerator2 = this.questions.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				Question current2 = enumerator2.Current;
				this.responses.Add(current2, new Exam.Response());
			}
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
		foreach (Question current in this.questions)
		{
			Debug.Log("*********************    " + this.GetText(current.id) + "     *********************");
			int num = 1;
			foreach (Question.Alternative current2 in current.alternatives)
			{
				string text = " ";
				if (this.responses[current].markedTrue.Contains(current2))
				{
					text = "x";
				}
				string text2 = "";
				if (current2.correct)
				{
					text2 = "*";
				}
				Debug.Log(string.Concat(new object[]
				{
					num,
					") ",
					this.GetText(current2.id),
					"(",
					text,
					")",
					text2
				}));
				num++;
			}
		}
	}

	public string GetText(string id)
	{
		return LanguageManager.GetMessage(this.bank.fileName.Replace("Exams/", ""), id, "Exams");
	}

	/// <summary>
	/// With onlyOneTrue, marking an alternative replaces any earlier mark; unmarking something not
	/// marked does nothing.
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
