/*
 * Creates an ExamBank on Start and loads the resource named by testExamName into it.
 */
using UnityEngine;

public class ExamTest : MonoBehaviour
{
	public ExamBank exam;

	public string testExamName = "";

	private void Start() {
		exam = new ExamBank();
		TestLoad();
	}

	public void TestLoad() {
		exam.Load(testExamName);
	}
}
