/*
 * Runs a multiple-choice quiz as a step. EnterStep loads the question bank once from "Exams/" plus
 * quizFileName, builds an Exam, puts the quiz panel on the overlay canvas and shows question 0.
 * Each answer returns through UserAnwered, which either shows the next question or, after the last
 * one, shows the result popup. Backing away, jumping forward and continuing all end in
 * TerminateQuiz, which moves one step along the track or loads the main scene at either end.
 */
using UnityEngine;

/// <summary>
/// Can call quizes on the user.
/// </summary>
public class SSQuizUser : StepSetupObj {

	public string quizFileName = "";
	public int questionCount = 1;
	public bool randomOrder  = true;
	public bool randomAlternativeOrder = false;
	public string requireTag = "";

	private GameObject myPopUp;
	private UserQuizGOHandler myQuizHandler;
	private ExamBank myBank;
	private Exam myExam;

	private string lastQuestionHintID = "";

	private int questionsAnswered;
	private int questionsRight;
	private string currQuestionAnalytics = "";

	public override void EnterStep () {
		// The bank is cached after the first entry and only the Exam is rebuilt, so a later change
		// to quizFileName is not reloaded.
		if (myBank == null) {
			myBank = new ExamBank ();
			myBank.Load ("Exams/" + quizFileName);
		}
		myExam = new Exam (myBank, questionCount, randomOrder, randomAlternativeOrder, requireTag);

		questionsAnswered = 0;
		questionsRight    = 0;

		myPopUp = GameObject.Instantiate (StyleManager.GetResource<GameObject> ("QuizUserPanel"));
		myPopUp.name = "QuizUserPanel";
		myPopUp.GetComponent<RectTransform> ().SetParent (CanvasManager.GetOverlayCanvasGO ().GetComponent<RectTransform> (), false);

		myQuizHandler = myPopUp.GetComponent<UserQuizGOHandler> ();
		myQuizHandler.continueListener = delegate() {
			TerminateQuiz(true);
		};

		SetupQuestion (0);
	}
		
	public override void ExitStep () {
		if (myPopUp != null) {
			Destroy (myPopUp);
		}
		myExam = null;
	}

	public override void RefreshStep () {
		ExitStep ();
		EnterStep ();
	}

	public override void InterruptStep () {
		
	}
		
	void SetupQuestion(int index){

		// Cuts the question down to at most four alternatives by removing random incorrect ones. A
		// pick that lands on a correct one is retried, so six alternatives with one correct lose
		// two wrong ones.
		while (myExam.questions [index].alternatives.Count > 4) {
			int k = Random.Range (0, myExam.questions [index].alternatives.Count);
			if (!myExam.questions [index].alternatives [k].correct) {
				myExam.questions [index].alternatives.RemoveAt (k);
			}
		}
			
		currQuestionAnalytics = quizFileName + "@" + myExam.questions [index].id;
		myQuizHandler.SetupQuestion (
			myExam.questions [index],
			myExam,
			this.UserAnwered, 
			this.BackedAway,
			this.JumpedForward);
		// Remembers the first recap id of the question now shown; after the last question it is
		// the step the popup's review action jumps to.
		lastQuestionHintID = myExam.questions [index].recap [0];
	}
		
	void UserAnwered(Question.Alternative alt){
		ZalreviaGoogleAnalyticsHandler.RegisterEvent("QuizAnswer", currQuestionAnalytics + ":" + alt.id, alt.correct.ToString(), (long)Time.time);
		Debug.Log("Registering event " + currQuestionAnalytics + ":" + alt.id + "   " + alt.correct.ToString());

		questionsAnswered++;
		if (alt.correct) {
			questionsRight++;
		}

		// The result popup appears once every question of the exam is answered; until then the
		// answer count is also the index of the next question.
		if (questionsAnswered == myExam.questions.Count) {

			// A perfect score records a view under the current step id plus "Answer". The lookup
			// below then reports whether such a view exists, including one recorded by an earlier
			// attempt.
			if (questionsAnswered == questionsRight) {
				StepRecorder.GetRecorder ().AddView (TrackManager.GetCurrentTrack ().Current ().Id + "Answer", TrackManager.GetCurrentTrack ().Current ().SceneId);
			}

			bool alreadySaidRight = false;
			if(StepRecorder.GetRecorder().GetView(TrackManager.GetCurrentTrack().Current().Id + "Answer", TrackManager.GetCurrentTrack().Current().SceneId) > 0){
				alreadySaidRight = true;
			}

			// With no recap id on the last question, the review action goes to the track's first
			// step.
			if (lastQuestionHintID == null || lastQuestionHintID == "") {
				lastQuestionHintID = TrackManager.GetCurrentTrack().GetAllStepIds()[0];
			}
			myQuizHandler.ShowPopup (questionsAnswered == questionsRight, alreadySaidRight, delegate() {
				TrackManager.SelectStepById(lastQuestionHintID, false);
			}, delegate() {
				TerminateQuiz(true);
			});

		} else {
			SetupQuestion (questionsAnswered);
		}
	}

	void BackedAway(){
		TerminateQuiz (false);
	}

	void JumpedForward(){
		TerminateQuiz (true);	
	}

	void TerminateQuiz(bool forward){
		// Going forward from the last step, or back from the first, loads the main scene instead
		// of moving within the track. The panel is destroyed only when the track moves.
		int index = TrackManager.GetCurrentTrack ().GetIndex (TrackManager.GetCurrentTrack ().Current().Id);
		int count = TrackManager.GetCurrentTrack ().GetAllSteps ().Count;
		if (forward) {
			if (index < count - 1) {
				TrackManager.SelectNextStep ();
				Destroy (myPopUp);
			} else {
				ZalreviaSceneManager.LoadMainScene ();
			}

		} else {
			if (index > 0) {
				TrackManager.SelectPreviousStep ();
				Destroy (myPopUp);
			} else {
				ZalreviaSceneManager.LoadMainScene ();
			}
		}
	}

}
