using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Quizzes and tips: the quiz show, exams offered on steps, step quizzes, the matching quiz, keys into slots, pop-ups
// and interactive tips.
public class QuizTests
{
	// A lesson scene's shell objects (as ShellTests builds them), plus what a test adds to the scene.
	static void OpenLessonScene(Action extra = null)
	{
		SceneManager.sceneBuilders["Poligonos"] = () =>
		{
			World.MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<MCam>();
			World.EventSystem();
			new GameObject("Managers").AddComponent<InterfaceInitializer>();
			new GameObject("HtmlManager").AddComponent<SideHtmlContentManager>();
			if (extra != null) extra();
		};
		SceneManager.LoadScene("Poligonos");
		PlayerLoop.RunFrames(15);
	}

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no " + path);
		return go;
	}

	// The quiz show as ExamTriggerManager opens it: the "QuizzGameCanvas" view on the overlay canvas with an exam name
	// and a size; the first question has faded in after a second.
	static ExamGameShowHandler OpenQuizShow(int size)
	{
		World.EventSystem();
		GameObject go = UnityEngine.Object.Instantiate(StyleManager.GetResource<GameObject>("QuizzGameCanvas"));
		go.GetComponent<RectTransform>().SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
		ExamGameShowHandler show = go.GetComponent<ExamGameShowHandler>();
		show.examName = "poligonos";
		show.sizeInQuestions = size;
		PlayerLoop.RunFrames(70);
		return show;
	}

	// The bank's questions in the default language (PT).
	static readonly string[] bankQuestions = { "Quantos lados tem um hexágono?", "Um polígono com todos os lados e ângulos iguais é chamado:",
		"Quantas diagonais tem um quadrilátero?", "Um triângulo com três lados iguais é:", "Um quadrilátero com exatamente um par de lados paralelos é um:" };

	static GameObject Child(Component root, string path)
	{
		Transform t = root.transform.Find(path);
		Assert.True(t != null, "no " + path);
		return t.gameObject;
	}

	static string QuestionShown(ExamGameShowHandler show)
	{
		return Child(show, "QuestionPanel/QuestionScroll/Viewport/Content/QuestionText").GetComponent<Text>().text;
	}

	// Picks a choice (the bank's right answer is always its first alternative, "A") and presses OK.
	static void Answer(ExamGameShowHandler show, string choice)
	{
		World.Click(Child(show, "Choices/" + choice));
		World.Click(Child(show, "Choices/DecideBtn"));
	}

	static int ActiveScore(ExamGameShowHandler show)
	{
		int active = -1;
		for (int i = 0; i < 4; i++)
			if (Child(show, "Score/S" + i).activeSelf) active = i;
		return active;
	}

	// ---- 1. quiz show ----

	[Fact]
	public void QuizShowScoresRightAnswersUntilVictory()
	{
		World.Reset();
		ExamGameShowHandler show = OpenQuizShow(2);
		string first = QuestionShown(show);
		Assert.Contains(first, bankQuestions);
		Assert.Equal(0, ActiveScore(show));
		Assert.False(Child(show, "Choices/DecideBtn").GetComponent<Button>().interactable);

		Answer(show, "A");
		PlayerLoop.RunFrames(70);
		Assert.Equal(1, ActiveScore(show));
		Assert.NotEqual(first, QuestionShown(show));
		Assert.False(Child(show, "VictoryPopup").activeSelf);

		Answer(show, "A");
		Assert.True(Child(show, "VictoryPopup").activeSelf);
		World.Click(Child(show, "VictoryPopup/OkBtn"));
		Assert.True(show == null);
	}

	[Fact]
	public void QuizShowEndsOnAWrongAnswerOrWhenTheTimeRunsOut()
	{
		World.Reset();
		ExamGameShowHandler show = OpenQuizShow(3);
		Answer(show, "B");
		Assert.True(Child(show, "FailurePopup").activeSelf);
		Assert.False(Child(show, "VictoryPopup").activeSelf);
		Assert.Equal(0, ActiveScore(show));
		World.Click(Child(show, "FailurePopup/OkBtn"));
		Assert.True(show == null);

		show = OpenQuizShow(3);
		Image timer = Child(show, "Choices/Timer").GetComponent<Image>();
		PlayerLoop.RunFrames(60, 1f);
		Assert.Equal(0.5f, timer.fillAmount, 2);
		Assert.False(Child(show, "TimeOverPopup").activeSelf);
		PlayerLoop.RunFrames(61, 1f);
		Assert.Equal(0f, timer.fillAmount);
		Assert.True(Child(show, "TimeOverPopup").activeSelf);
	}

	[Fact]
	public void QuizShowLifelinesSkipAddTimePollAndEliminateThenRunOut()
	{
		World.Reset();
		ExamGameShowHandler show = OpenQuizShow(3);
		GameObject skip = Child(show, "SpecialButtons/SkipBtn");
		string first = QuestionShown(show);
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		Assert.NotEqual(first, QuestionShown(show));
		Assert.Equal(0, ActiveScore(show));
		Assert.Equal("1", Child(show, "SpecialButtons/SkipBtn/Count").GetComponent<Text>().text);

		// time: refills the clock
		Image timer = Child(show, "Choices/Timer").GetComponent<Image>();
		PlayerLoop.RunFrames(60, 1f);
		World.Click(Child(show, "SpecialButtons/TimeBtn"));
		Assert.True(timer.fillAmount > 0.99f);
		Text timeCount = Child(show, "SpecialButtons/TimeBtn/Count").GetComponent<Text>();
		Assert.Equal("0", timeCount.text);
		Assert.Equal(Color.red, timeCount.color);
		Assert.False(Child(show, "SpecialButtons/TimeBtn").GetComponent<Button>().interactable);

		// vote: the poll's bars fill to shares that add up to one
		World.Click(Child(show, "SpecialButtons/VoteBtn"));
		Assert.True(Child(show, "VotePopup").activeSelf);
		PlayerLoop.RunFrames(100);
		float total = 0;
		foreach (string k in new[] { "A", "B", "C", "D", "E" })
			total += Child(show, "VotePopup/Vote" + k).GetComponent<Slider>().value;
		Assert.Equal(1f, total, 3);
		World.Click(Child(show, "VotePopup/CloseBtn"));
		Assert.False(Child(show, "VotePopup").activeSelf);

		// wheel: spins, then disables as many wrong choices as it says, never the right one
		World.Click(Child(show, "SpecialButtons/WheelBtn"));
		Assert.True(Child(show, "WheelPopup").activeSelf);
		PlayerLoop.RunFrames(400);
		string said = Child(show, "WheelPopup/Feedback").GetComponent<Text>().text;
		Assert.True(Child(show, "WheelPopup").activeSelf);
		PlayerLoop.RunFrames(100);
		Assert.False(Child(show, "WheelPopup").activeSelf);
		int disabled = 0;
		foreach (string k in new[] { "B", "C", "D", "E" })
			if (!Child(show, "Choices/" + k).GetComponent<Toggle>().interactable) disabled++;
		Assert.Equal("Vamos eliminar " + disabled + " alternativas!", said);
		Assert.True(Child(show, "Choices/A").GetComponent<Toggle>().interactable);

		// skip again: its last use; then the button is spent
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		string last = QuestionShown(show);
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		Assert.Equal(last, QuestionShown(show));
		Assert.False(skip.GetComponent<Button>().interactable);
	}

	// ---- 2. exam offered on a step ----

	static GameObject TopButton(string name)
	{
		Transform t = TopMenu.GetSpecialButtonsHolder().Find(name);
		Assert.True(t != null, "no top menu button " + name);
		return t.gameObject;
	}

	// Presses a top-menu button through its click event: the breadcrumbs bar's scrolled crumbs (no Mask in its view)
	// can lie over the buttons' holder.
	static void Press(GameObject button)
	{
		Assert.True(button.activeInHierarchy);
		button.GetComponent<Button>().onClick.Invoke();
		PlayerLoop.RunFrames(1);
	}

	static void SelectStep(string id)
	{
		TrackManager.SelectStepById(id);
		PlayerLoop.RunFrames(2);
	}

	static Transform Canvas { get { return CanvasManager.GetOverlayCanvasGO().transform; } }

	[Fact]
	public void ExamOfferedOnAMappedStepOpensAThreeQuestionQuizShow()
	{
		World.Reset();
		OpenLessonScene();
		GameObject examBtn = TopButton("PopUpExamBtn");
		SelectStep("defPoligonos");
		Assert.False(examBtn.activeSelf);
		SelectStep("diagonais");
		Assert.True(examBtn.activeSelf);

		Press(examBtn);
		GameObject popUp = Canvas.Find("ExamPopUp").gameObject;
		Assert.True(popUp.activeSelf);
		World.Click(Child(popUp.transform, "OkBtn"));
		Assert.False(popUp.activeSelf);
		PlayerLoop.RunFrames(70);
		ExamGameShowHandler show = Canvas.Find("GameShowExamCanvas").GetComponent<ExamGameShowHandler>();
		Assert.Contains(QuestionShown(show), bankQuestions);
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Child(show, "VictoryPopup").activeSelf);
			Answer(show, "A");
			PlayerLoop.RunFrames(70);
		}
		Assert.True(Child(show, "VictoryPopup").activeSelf);
	}

	[Fact]
	public void ExamButtonFollowsTheStepAndThePopUpCancels()
	{
		World.Reset();
		OpenLessonScene();
		GameObject examBtn = TopButton("PopUpExamBtn");
		Assert.False(examBtn.activeSelf);
		SelectStep("diagonais");
		Press(examBtn);
		GameObject popUp = Canvas.Find("ExamPopUp").gameObject;
		World.Click(Child(popUp.transform, "CancelBtn"));
		Assert.False(popUp.activeSelf);
		Press(examBtn);
		Assert.True(popUp.activeSelf);
		World.Click(new Vector2(5, 5));
		Assert.False(popUp.activeSelf);
		Assert.True(Canvas.Find("GameShowExamCanvas") == null);
		SelectStep("paralelogramo");
		Assert.True(examBtn.activeSelf);
		SelectStep("trapezio");
		Assert.False(examBtn.activeSelf);
	}

	// ---- 6. pop-ups ----

	static PopUpHandler OpenPopUp()
	{
		Transform t = Canvas.Find("PopUpHandler");
		return t != null ? t.GetComponent<PopUpHandler>() : null;
	}

	static Sprite Icon(GameObject button) { return button.GetComponent<MOMenuButton>().icon.sprite; }

	[Fact]
	public void PopUpTriggersShowTheirButtonAndTheTextOfTheStep()
	{
		World.Reset();
		OpenLessonScene();
		GameObject tip = TopButton("PopUpTipBtn"), pedagogical = TopButton("PopUpPedagogicalBtn");
		SelectStep("defPoligonos");
		Assert.True(tip.activeSelf);
		Assert.False(pedagogical.activeSelf);
		Press(tip);
		PopUpHandler popUp = OpenPopUp();
		Assert.Equal("DICA", popUp.titleText.text);
		Assert.Equal("Clique em um polígono para ver seus lados e vértices.", popUp.bodyText.text);
		Assert.False(popUp.sideImage.gameObject.activeSelf);
		World.Click(popUp.closeButton.gameObject);
		Assert.True(OpenPopUp() == null);

		SelectStep("diagonais");
		Assert.False(tip.activeSelf);
		Assert.True(pedagogical.activeSelf);
		Press(pedagogical);
		popUp = OpenPopUp();
		Assert.Equal("CONTANDO DIAGONAIS", popUp.titleText.text);
		Assert.Equal("Um polígono de <b>n</b> lados tem <b>n(n-3)/2</b> diagonais.", popUp.bodyText.text);
		Assert.Same(Resources.Load<Sprite>("PopUpImages/diagonais"), popUp.sideImage.sprite);
		Assert.True(popUp.sideImage.gameObject.activeSelf);
		Assert.Same(StyleManager.GetResource<Sprite>("AnchorBtn"), popUp.iconImage.sprite);
	}

	[Fact]
	public void PopUpTriggerKindsPickTheIconAndKnowMoreFillsTheContentPanel()
	{
		World.Reset();
		OpenLessonScene();
		GameObject tip = TopButton("PopUpTipBtn"), pedagogical = TopButton("PopUpPedagogicalBtn");
		SelectStep("classPoligonos");
		Assert.True(tip.activeSelf);
		Assert.True(pedagogical.activeSelf);
		Assert.Same(StyleManager.GetResource<Sprite>("PeekBtn"), Icon(pedagogical));
		Press(pedagogical);
		Assert.Equal("POLÍGONOS ESTRELADOS", OpenPopUp().titleText.text);
		World.Click(OpenPopUp().closeButton.gameObject);
		Press(tip);
		Assert.Equal("DICA", OpenPopUp().titleText.text);
		SelectStep("defRegulares");
		Assert.Same(StyleManager.GetResource<Sprite>("DiveBtn"), Icon(pedagogical));
		Assert.False(tip.activeSelf);

		GameObject knowMoreTab = null;
		foreach (Toggle t in GameObject.Find("Canvas/ContentMenu").GetComponentsInChildren<Toggle>(true))
			if (t.name == "KnowMoreTab") knowMoreTab = t.gameObject;
		Assert.False(knowMoreTab.activeSelf);
		SelectStep("areaCirculo");
		Assert.False(tip.activeSelf);
		Assert.False(pedagogical.activeSelf);
		Assert.True(knowMoreTab.activeSelf);
		var texts = new List<string>();
		foreach (Text t in GameObject.Find("Canvas/ContentMenu").GetComponentsInChildren<Text>(true))
			if (t.transform.parent.name == "KnowMoreContentHolder" || t.transform.parent.parent.name == "KnowMoreContentHolder") texts.Add(t.text);
		Assert.Contains("A área de um círculo de raio r é πr², o limite das áreas dos polígonos regulares inscritos nele.", string.Join(" ", texts));
		SelectStep("ladosTriangulos");
		Assert.False(knowMoreTab.activeSelf);
	}
}
