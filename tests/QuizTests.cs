/*
 * Exercises the lesson's quiz and tip features end to end: each fact calls World.Reset, builds or
 * opens a scene, advances frames with PlayerLoop, clicks or drags at screen points, and asserts on
 * the objects the components leave behind. Static helpers find children by path and assert they
 * exist. They read the answer from the question on screen through the two PT dictionaries, and
 * they build scenes from fresh GameObjects whose fields are set before the components' first
 * frame. Frame counts such as 70 or 120 let fades, snaps and spins finish before the asserts read
 * the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Quizzes and tips: the quiz show, exams offered on steps, step quizzes, the matching quiz, keys into slots, pop-ups
// and interactive tips.
public class QuizTests
{
	// The quiz show as ExamTriggerManager opens it: the "QuizzGameCanvas" view on the overlay canvas with an exam name
	// and a size; the first question has faded in after a second.
	static ExamGameShowHandler OpenQuizShow(int size)
	{
		World.EventSystem();
		// The view comes from the style's resource and is parented with worldPositionStays false,
		// so it keeps its own local layout under the overlay canvas.
		GameObject go = UnityEngine.Object.Instantiate(StyleManager.GetResource<GameObject>("QuizzGameCanvas"));
		go.transform.SetParent(World.Canvas, false);
		ExamGameShowHandler show = go.GetComponent<ExamGameShowHandler>();
		// Both fields are set right after Instantiate and before any frame runs, so the handler
		// already sees them when its Start runs on the first of the 70 frames.
		show.examName = "poligonos";
		show.sizeInQuestions = size;
		PlayerLoop.RunFrames(70);
		return show;
	}

	// The bank's questions in the default language (PT) and the step each one recaps.
	static readonly Dictionary<string, string> recapOf = new Dictionary<string, string> {
		{ "Quantos lados tem um hexágono?", "nomeLados" }, { "Um polígono com todos os lados e ângulos iguais é chamado:", "defRegulares" },
		{ "Quantas diagonais tem um quadrilátero?", "diagonais" }, { "Um triângulo com três lados iguais é:", "ladosTriangulos" },
		{ "Um quadrilátero com exatamente um par de lados paralelos é um:", "trapezio" } };

	// The bank's right answer to each question, in the default language (PT).
	static readonly Dictionary<string, string> rightOf = new Dictionary<string, string> {
		{ "Quantos lados tem um hexágono?", "6" }, { "Um polígono com todos os lados e ângulos iguais é chamado:", "regular" },
		{ "Quantas diagonais tem um quadrilátero?", "2" }, { "Um triângulo com três lados iguais é:", "equilátero" },
		{ "Um quadrilátero com exatamente um par de lados paralelos é um:", "trapézio" } };

	static GameObject Child(Component root, string path)
	{
		// Transform.Find takes a slash path relative to root and also finds inactive children,
		// which lets tests check popups that are hidden; the assert makes a missing path fail with
		// its name rather than a null reference later.
		Transform t = root.transform.Find(path);
		Assert.True(t != null, "no " + path);
		return t.gameObject;
	}

	static string QuestionShown(ExamGameShowHandler show)
	{
		// The text read here is the key into rightOf and recapOf, so it must match the bank's PT
		// wording exactly, or the dictionary lookups throw KeyNotFoundException.
		return Child(show, "QuestionPanel/QuestionScroll/Viewport/Content/QuestionText").GetComponent<Text>().text;
	}

	// The choice ("A" to "E") that shows the right answer to the question shown, or the first that shows a wrong one.
	static string Choice(ExamGameShowHandler show, bool right)
	{
		// Comparing the equality result with right picks the first match when right is true and
		// the first mismatch when it is false: if only B shows "6" for the hexagon question, true
		// gives "B" and false gives "A".
		foreach (string k in new[] { "A", "B", "C", "D", "E" })
			if ((Child(show, "OptionsPanel/Option" + k + "/Text").GetComponent<Text>().text == rightOf[QuestionShown(show)]) == right)
				return k;
		// Reached only when no letter fits, for example when a wrong choice is asked for but every
		// option shows the right answer.
		return null;
	}

	// Picks the right or a wrong choice and presses OK.
	static void Answer(ExamGameShowHandler show, bool right)
	{
		// The letter is found on the OptionsPanel texts but the click goes to the Choices toggle
		// with the same letter, so the two panels must list their options in the same order.
		World.Click(Child(show, "Choices/" + Choice(show, right)));
		// DecideBtn stays disabled until a choice is made, so the choice has to be clicked first
		// or the OK press does nothing.
		World.Click(Child(show, "Choices/DecideBtn"));
	}

	static int ActiveScore(ExamGameShowHandler show)
	{
		// Starts at -1 so that a view with no score marker active reports -1.
		int active = -1;
		// The last active marker wins, so if S0 and S1 are both active the result is 1, the
		// highest step reached.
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
		Assert.Contains(first, recapOf.Keys);
		Assert.Equal(0, ActiveScore(show));
		Assert.False(Child(show, "Choices/DecideBtn").GetComponent<Button>().interactable);

		// After a right answer the next question fades in, which the 70 frames wait out before the
		// score and text are read.
		Answer(show, true);
		PlayerLoop.RunFrames(70);
		Assert.Equal(1, ActiveScore(show));
		Assert.NotEqual(first, QuestionShown(show));
		Assert.False(Child(show, "VictoryPopup").activeSelf);

		// With a size of 2 the second right answer ends the game, and the victory popup shows at
		// once with no frames run.
		Answer(show, true);
		Assert.True(Child(show, "VictoryPopup").activeSelf);
		World.Click(Child(show, "VictoryPopup/OkBtn"));
		// Unity's overloaded == makes a destroyed component equal null, so this checks that OK
		// removed the whole view.
		Assert.True(show == null);
	}

	[Fact]
	public void QuizShowEndsOnAWrongAnswerOrWhenTheTimeRunsOut()
	{
		World.Reset();
		ExamGameShowHandler show = OpenQuizShow(3);
		// A wrong answer ends the show on the spot: failure popup up, victory hidden, score still
		// at its first marker.
		Answer(show, false);
		Assert.True(Child(show, "FailurePopup").activeSelf);
		Assert.False(Child(show, "VictoryPopup").activeSelf);
		Assert.Equal(0, ActiveScore(show));
		World.Click(Child(show, "FailurePopup/OkBtn"));
		Assert.True(show == null);

		// A second show opens in the same world after the first one was closed.
		show = OpenQuizShow(3);
		Image timer = Child(show, "Choices/Timer").GetComponent<Image>();
		// With the second argument at 1f, 60 frames bring the clock's fill to half and 61 more
		// empty it, so time runs out between frame 120 and 121 at that pace and only then does the
		// time-over popup show.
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
		// Skipping brings a new question but leaves the score at its first marker.
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		Assert.NotEqual(first, QuestionShown(show));
		Assert.Equal(0, ActiveScore(show));
		// The count reads "1" after one skip, so skip starts with two uses; the last block spends
		// the second one.
		Assert.Equal("1", Child(show, "SpecialButtons/SkipBtn/Count").GetComponent<Text>().text);

		// time: refills the clock
		Image timer = Child(show, "Choices/Timer").GetComponent<Image>();
		// The clock is run down to half first, so the refill check above 0.99 shows that the time
		// lifeline reset it and not just the new question.
		PlayerLoop.RunFrames(60, 1f);
		World.Click(Child(show, "SpecialButtons/TimeBtn"));
		Assert.True(timer.fillAmount > 0.99f);
		Text timeCount = Child(show, "SpecialButtons/TimeBtn/Count").GetComponent<Text>();
		// The time lifeline has a single use: its count drops to "0", turns red and the button is
		// disabled.
		Assert.Equal("0", timeCount.text);
		Assert.Equal(Color.red, timeCount.color);
		Assert.False(Child(show, "SpecialButtons/TimeBtn").GetComponent<Button>().interactable);

		// vote: the poll's bars fill to shares that add up to one
		World.Click(Child(show, "SpecialButtons/VoteBtn"));
		Assert.True(Child(show, "VotePopup").activeSelf);
		// The 100 frames let the poll bars finish filling; their values are then summed over all
		// five letters and must reach 1 within three decimals.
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
		// After 400 frames the spin has ended and the feedback is written, yet the popup is still
		// open; 100 more frames close it and apply the eliminations.
		PlayerLoop.RunFrames(400);
		string said = Child(show, "WheelPopup/Feedback").GetComponent<Text>().text;
		Assert.True(Child(show, "WheelPopup").activeSelf);
		PlayerLoop.RunFrames(100);
		Assert.False(Child(show, "WheelPopup").activeSelf);
		int disabled = 0;
		foreach (string k in new[] { "A", "B", "C", "D", "E" })
			if (!Child(show, "Choices/" + k).GetComponent<Toggle>().interactable) disabled++;
		// The count in the message is checked against the toggles actually disabled, so the two
		// must agree, whatever number the wheel gave.
		Assert.Equal("Vamos eliminar " + disabled + " alternativas!", said);
		// Choice compares option texts, not toggle state, so it still finds the right letter even
		// after the wheel disabled others.
		Assert.True(Child(show, "Choices/" + Choice(show, true)).GetComponent<Toggle>().interactable);

		// skip again: its last use; then the button is spent
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		string last = QuestionShown(show);
		// This third press comes after both skips are spent, so the question must stay the same
		// and the button must be non-interactable.
		World.Click(skip);
		PlayerLoop.RunFrames(70);
		Assert.Equal(last, QuestionShown(show));
		Assert.False(skip.GetComponent<Button>().interactable);
	}

	// A bank imported under ext/ gives every question a picture as its third alternative: the pictures show in the
	// image grid, not in the text slots, though a text alternative comes last.
	[Fact]
	public void QuizShowPutsPictureAlternativesInTheImageGrid()
	{
		// World.Reset returns the data folder, under which the bank file is written before the
		// show opens so it is there when the show loads poligonos.
		string data = World.Reset();
		string pictures = "";
		// Five messages, Q1_C to Q5_C, give one picture alternative for each of the five bank
		// questions.
		for (int n = 1; n <= 5; n++)
			pictures += "<message id=\"Q" + n + "_C\"><language type=\"PT\">[IMG:figura]</language></message>";
		Directory.CreateDirectory(Path.Combine(data, "ext", "Exams"));
		File.WriteAllText(Path.Combine(data, "ext", "Exams", "poligonos.xml"), "<messages>" + pictures + "</messages>");
		ExamGameShowHandler show = OpenQuizShow(3);
		// With pictures present the show uses the image grid and hides the text slots, OptionA
		// included.
		Assert.True(Child(show, "OptionsPanel/OptionsGrid").activeSelf);
		Assert.False(Child(show, "OptionsPanel/OptionA").activeSelf);
	}

	// ---- 2. exam offered on a step ----

	static GameObject TopButton(string name)
	{
		// The top menu keeps its buttons in a holder; Transform.Find returns them even when
		// inactive, so tests can assert a button is hidden.
		Transform t = TopMenu.GetSpecialButtonsHolder().Find(name);
		Assert.True(t != null, "no top menu button " + name);
		return t.gameObject;
	}

	static void Press(GameObject button)
	{
		// Unlike a bare World.Click, this refuses to press a button that is hidden anywhere in its
		// hierarchy, so a test cannot use a button a player could not see.
		Assert.True(button.activeInHierarchy);
		World.Click(button);
	}

	[Fact]
	public void ExamOfferedOnAMappedStepOpensAThreeQuestionQuizShow()
	{
		World.Reset();
		World.Lesson();
		// diagonais is a step with an exam, which makes the exam button show in the top menu.
		World.SelectStep("diagonais");
		Press(TopButton("PopUpExamBtn"));
		GameObject popUp = World.Canvas.Find("ExamPopUp").gameObject;
		Assert.True(popUp.activeSelf);
		World.Click(Child(popUp.transform, "OkBtn"));
		Assert.False(popUp.activeSelf);
		// After OK the popup closes and the 70 frames let the exam's quiz show open and fade in
		// its first question.
		PlayerLoop.RunFrames(70);
		ExamGameShowHandler show = World.Canvas.Find("GameShowExamCanvas").GetComponent<ExamGameShowHandler>();
		Assert.Contains(QuestionShown(show), recapOf.Keys);
		// The loop checks that victory is still hidden before each answer, so it appears only
		// after the third right answer, matching the three-question size.
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Child(show, "VictoryPopup").activeSelf);
			Answer(show, true);
			PlayerLoop.RunFrames(70);
		}
		Assert.True(Child(show, "VictoryPopup").activeSelf);
	}

	[Fact]
	public void ExamButtonFollowsTheStepAndThePopUpCancels()
	{
		World.Reset();
		World.Lesson();
		GameObject examBtn = TopButton("PopUpExamBtn");
		// On entering the lesson no step with an exam is selected yet, so the button starts
		// hidden.
		Assert.False(examBtn.activeSelf);
		World.SelectStep("diagonais");
		Press(examBtn);
		GameObject popUp = World.Canvas.Find("ExamPopUp").gameObject;
		World.Click(Child(popUp.transform, "CancelBtn"));
		Assert.False(popUp.activeSelf);
		Press(examBtn);
		Assert.True(popUp.activeSelf);
		// A click at screen point (5, 5), away from the popup, closes it as Cancel does, and
		// neither path opens the quiz show.
		World.Click(new Vector2(5, 5));
		Assert.False(popUp.activeSelf);
		Assert.True(World.Canvas.Find("GameShowExamCanvas") == null);
		// The button follows the selected step: paralelogramo shows it and trapezio hides it
		// again.
		World.SelectStep("paralelogramo");
		Assert.True(examBtn.activeSelf);
		World.SelectStep("trapezio");
		Assert.False(examBtn.activeSelf);
	}

	// ---- 6. pop-ups ----

	static PopUpHandler OpenPopUp()
	{
		Transform t = World.Canvas.Find("PopUpHandler");
		// Returns null once the popup has been closed, which is how the tests see that closing
		// removed it.
		return t != null ? t.GetComponent<PopUpHandler>() : null;
	}

	/// <summary>
	/// Reads the sprite on the button's MOMenuButton icon, which the kind of trigger picks.
	/// </summary>
	static Sprite Icon(GameObject button) { return button.GetComponent<MOMenuButton>().icon.sprite; }

	[Fact]
	public void PopUpTriggersShowTheirButtonAndTheTextOfTheStep()
	{
		World.Reset();
		World.Lesson();
		GameObject tip = TopButton("PopUpTipBtn"), pedagogical = TopButton("PopUpPedagogicalBtn");
		// defPoligonos has a tip trigger only, so just the tip button shows.
		World.SelectStep("defPoligonos");
		Assert.True(tip.activeSelf);
		Assert.False(pedagogical.activeSelf);
		Press(tip);
		PopUpHandler popUp = OpenPopUp();
		Assert.Equal("DICA", popUp.titleText.text);
		// A tip with no picture leaves the side image hidden.
		Assert.Equal("Clique em um polígono para ver seus lados e vértices.", popUp.bodyText.text);
		Assert.False(popUp.sideImage.gameObject.activeSelf);
		World.Click(popUp.closeButton.gameObject);
		Assert.True(OpenPopUp() == null);

		World.SelectStep("diagonais");
		Assert.False(tip.activeSelf);
		Assert.True(pedagogical.activeSelf);
		Press(pedagogical);
		popUp = OpenPopUp();
		Assert.Equal("CONTANDO DIAGONAIS", popUp.titleText.text);
		// The body is compared with its <b> tags, so the text is passed through with its rich-text
		// markup.
		Assert.Equal("Um polígono de <b>n</b> lados tem <b>n(n-3)/2</b> diagonais.", popUp.bodyText.text);
		// The side image is loaded from Resources under PopUpImages by the step's name, and is
		// shown only when such a picture is set.
		Assert.Same(Resources.Load<Sprite>("PopUpImages/diagonais"), popUp.sideImage.sprite);
		Assert.True(popUp.sideImage.gameObject.activeSelf);
		Assert.Same(StyleManager.GetResource<Sprite>("AnchorBtn"), popUp.iconImage.sprite);
	}

	[Fact]
	public void PopUpTriggerKindsPickTheIconAndKnowMoreTriggersMakeNoButton()
	{
		World.Reset();
		World.Lesson();
		GameObject tip = TopButton("PopUpTipBtn"), pedagogical = TopButton("PopUpPedagogicalBtn");
		World.SelectStep("classPoligonos");
		Assert.True(tip.activeSelf);
		// On classPoligonos both buttons show, and the pedagogical one carries the PeekBtn icon.
		Assert.Same(StyleManager.GetResource<Sprite>("PeekBtn"), Icon(pedagogical));
		Press(pedagogical);
		Assert.Equal("POLÍGONOS ESTRELADOS", OpenPopUp().titleText.text);
		World.SelectStep("defRegulares");
		// On defRegulares the same button switches to the DiveBtn icon while the tip button hides.
		Assert.Same(StyleManager.GetResource<Sprite>("DiveBtn"), Icon(pedagogical));
		Assert.False(tip.activeSelf);

		// A know-more trigger fills the content panel's know-more tab (ContentTests reads it there), with no button.
		World.SelectStep("areaCirculo");
		Assert.False(tip.activeSelf);
		Assert.False(pedagogical.activeSelf);
		// areaCirculo shows neither button, yet its know-more text reached the content panel.
		Assert.False(ContentMenu.KnowMoreContentIsEmpty());
	}

	// ---- 3. step quiz ----

	// A lesson scene whose step setup manager holds an SSQuizUser on a step.
	static SSQuizUser OpenSceneWithStepQuiz(string step, int count, string tag = "")
	{
		SSQuizUser quiz = null;
		// The callback creates the step setup manager inside the lesson scene and assigns quiz;
		// the method returns whatever quiz holds once Lesson returns.
		World.Lesson(() =>
		{
			GameObject manager = new GameObject("StepSetupManager");
			StepSetupManager setups = manager.AddComponent<StepSetupManager>();
			// The holder is named after the step and registered with it in sceneSetup, which ties
			// the quiz to that step.
			GameObject holder = new GameObject(step);
			holder.transform.SetParent(manager.transform);
			setups.sceneSetup.Add(new StepSetupObjs(step, holder));
			quiz = holder.AddComponent<SSQuizUser>();
			quiz.quizFileName = "poligonos";
			quiz.questionCount = count;
			quiz.requireTag = tag;
		});
		return quiz;
	}

	static UserQuizGOHandler QuizPanel()
	{
		Transform t = World.Canvas.Find("QuizUserPanel");
		// Returns null once the panel is gone, as it is after leaving the quiz's step.
		return t != null ? t.GetComponent<UserQuizGOHandler>() : null;
	}

	// Answers the question shown with its right alternative or a wrong one; gives the question's text.
	static string AnswerStepQuiz(bool right)
	{
		UserQuizGOHandler panel = QuizPanel();
		string question = panel.questionText.text;
		// The answer button stays disabled until an alternative is picked.
		Assert.False(panel.answerButton.interactable);
		// FindIndex uses the same equality-versus-right test as Choice, and its index is used on
		// the toggles, so alternativesTexts and alternativesToggles must be parallel; an index of
		// -1 would throw here.
		World.Click(panel.alternativesToggles[Array.FindIndex(panel.alternativesTexts, t => (t.text == rightOf[question]) == right)].gameObject);
		Assert.True(panel.answerButton.interactable);
		World.Click(panel.answerButton.gameObject);
		return question;
	}

	[Fact]
	public void StepQuizAsksItsQuestionsAndAPerfectScoreIsRecorded()
	{
		World.Reset();
		OpenSceneWithStepQuiz("areaCirculo", 2);
		World.SelectStep("areaCirculo");
		UserQuizGOHandler panel = QuizPanel();
		Assert.Contains(panel.questionText.text, recapOf.Keys);
		// Of the alternative slots, exactly four carry text for a bank question.
		Assert.Equal(4, Array.FindAll(panel.alternativesTexts, t => t.text != "").Length);
		string first = AnswerStepQuiz(true);
		Assert.False(panel.successPopup.activeSelf);
		Assert.NotEqual(first, panel.questionText.text);
		string last = AnswerStepQuiz(true);
		Assert.True(panel.successPopup.activeSelf);
		Assert.False(panel.failPopup.activeSelf);
		Assert.False(panel.incompleteWarning.activeSelf);
		// A perfect run records 1 under areaCirculoAnswer in Poligonos.
		Assert.Equal(1, StepRecorder.GetRecorder().GetView("areaCirculoAnswer", "Poligonos"));

		// Going back after success jumps to the step that the last question recaps, which recapOf
		// gives.
		World.Click(panel.successGoBackBtn.gameObject);
		PlayerLoop.RunFrames(2);
		Assert.Equal(recapOf[last], TrackManager.GetSelectedStep().Id);
		Assert.True(QuizPanel() == null);
	}

	[Fact]
	public void StepQuizWrongAnswerFailsAndContinueOrBackLeaveTheStep()
	{
		World.Reset();
		OpenSceneWithStepQuiz("areaCirculo", 1);
		World.SelectStep("areaCirculo");
		UserQuizGOHandler panel = QuizPanel();
		// The next button stays hidden until the quiz has been passed.
		Assert.False(panel.nextButton.gameObject.activeSelf);
		AnswerStepQuiz(false);
		Assert.True(panel.failPopup.activeSelf);
		Assert.True(panel.incompleteWarning.activeSelf);
		// A failed run records 0 under the same key.
		Assert.Equal(0, StepRecorder.GetRecorder().GetView("areaCirculoAnswer", "Poligonos"));
		// Going on after a failure leaves for ladosTriangulos, the step after areaCirculo in this
		// lesson.
		World.Click(panel.failGoNextBtn.gameObject);
		PlayerLoop.RunFrames(2);
		Assert.Equal("ladosTriangulos", TrackManager.GetSelectedStep().Id);
		Assert.True(QuizPanel() == null);

		World.SelectStep("areaCirculo");
		// Back leads to defRegulares, the step before areaCirculo.
		World.Click(QuizPanel().backButton.gameObject);
		PlayerLoop.RunFrames(2);
		Assert.Equal("defRegulares", TrackManager.GetSelectedStep().Id);
	}

	[Fact]
	public void StepQuizRunsOnABankSmallerThanAskedAndFiltersByTag()
	{
		World.Reset();
		// Four questions are asked for, but only two bank questions carry the
		// triangulosQuadrilateros tag, so the quiz runs with those two.
		OpenSceneWithStepQuiz("areaCirculo", 4, "triangulosQuadrilateros");
		World.SelectStep("areaCirculo");
		var asked = new List<string>();
		asked.Add(AnswerStepQuiz(true));
		asked.Add(AnswerStepQuiz(true));
		Assert.True(QuizPanel().successPopup.activeSelf);
		// Sorting makes the check independent of the order the two questions came in.
		asked.Sort();
		Assert.Equal(new[] { "Um quadrilátero com exatamente um par de lados paralelos é um:", "Um triângulo com três lados iguais é:" }, asked);
		Assert.Equal(1, StepRecorder.GetRecorder().GetView("areaCirculoAnswer", "Poligonos"));

		// the step's next button shows once the quiz was passed
		World.SelectStep("defRegulares");
		// Leaving and entering the step again rebuilds the panel, which now shows the next button
		// because the quiz was passed.
		World.SelectStep("areaCirculo");
		Assert.True(QuizPanel().nextButton.gameObject.activeSelf);
		World.Click(QuizPanel().nextButton.gameObject);
		PlayerLoop.RunFrames(2);
		Assert.Equal("ladosTriangulos", TrackManager.GetSelectedStep().Id);
	}

	// ---- 4. matching quiz ----

	// A matching quiz as a scene holds it: 3D slots named after the token they take (checked on Confirm), a panel
	// of token buttons in an OMUIGroup with Confirm and Reset buttons, and for each token a hidden 3D piece.
	static OMUIGroup BuildMatchingQuiz(bool needConfirmation = true)
	{
		// The camera sits at z -10 looking at the origin, so the slots at x -3 and 3 and the
		// pieces at y -3 are all in view for clicks and drags.
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<MCSGDefault>();
		World.EventSystem();
		var slots = new List<OMSlotQuiz>();
		foreach (var s in new[] { ("triangulo", -3f), ("quadrado", 3f) })
		{
			GameObject slot = new GameObject(s.Item1, typeof(BoxCollider));
			slot.transform.position = new Vector3(s.Item2, 1, 0);
			OMSlotQuiz quiz = slot.AddComponent<OMSlotQuiz>();
			// With needConfirmation true a wrong token stays on its slot until Confirm; with false
			// it is refused at once.
			quiz.needConfirmation = needConfirmation;
			slots.Add(quiz);
		}
		GameObject panel = new GameObject("Tokens", typeof(RectTransform));
		panel.transform.SetParent(World.Canvas, false);
		OMUIGroup group = panel.AddComponent<OMUIGroup>();
		group.deactivateWorld = true;
		// Each slot is linked to the group and registered with it, so the group knows every slot
		// and each slot knows its group.
		foreach (OMSlotQuiz s in slots) { s.group = group; group.AddSlot(s); }
		// pentagono has no slot of its own, so it is wrong on every slot.
		string[] ids = { "triangulo", "quadrado", "pentagono" };
		for (int i = 0; i < ids.Length; i++)
		{
			GameObject piece = new GameObject(ids[i] + "Piece", typeof(BoxCollider));
			// Pieces start at x -3, 0 and 3 for i = 0, 1 and 2, at y -3; these are the home spots
			// they return to.
			piece.transform.position = new Vector3(-3 + 3 * i, -3, 0);
			OMWorldToken world = piece.AddComponent<OMWorldToken>();
			// The piece is hidden only after its OMWorldToken is added, so the component's setup
			// has already run on an active object.
			piece.SetActive(false);
			// Buttons sit at x 100, 220 and 340 in the panel, 120 apart, each 100 wide, so they
			// never overlap.
			GameObject button = UIObject(ids[i] + "Btn", panel.transform, new Vector2(100 + 120 * i, 60));
			OMUIToken token = button.AddComponent<OMUIToken>();
			token.Id = ids[i];
			token.description = ids[i];
			token.worldToken = world;
			// Token and piece point at each other, so each can find the other.
			world.uiToken = token;
			OMDragUIToken drag = button.AddComponent<OMDragUIToken>();
			drag.dragToken = (RectTransform)button.transform;
		}
		// Confirm checks every slot in turn; Reset hands back to the group.
		UIObject("ConfirmBtn", panel.transform, new Vector2(600, 60)).GetComponent<Button>().onClick.AddListener(() => { foreach (OMSlotQuiz s in slots) s.Confirm(); });
		UIObject("ResetBtn", panel.transform, new Vector2(720, 60)).GetComponent<Button>().onClick.AddListener(group.Reset);
		// Two frames let the new components run Start before the test acts.
		PlayerLoop.RunFrames(2);
		return group;
	}

	static GameObject UIObject(string name, Transform parent, Vector2 at)
	{
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button));
		RectTransform rt = (RectTransform)go.transform;
		rt.SetParent(parent, false);
		// Anchors and pivot at zero put at as the offset of the button's lower-left corner from
		// the parent's lower-left corner; the pentagono button at (340, 60) covers x 340 to 440
		// and y 60 to 110.
		rt.anchorMin = rt.anchorMax = rt.pivot = Vector2.zero;
		rt.sizeDelta = new Vector2(100, 50);
		rt.anchoredPosition = at;
		return go;
	}

	static OMUIToken Token(OMUIGroup group, string id) { return group.transform.Find(id + "Btn").GetComponent<OMUIToken>(); }

	/// <summary>
	/// Slot names are unique here, since pieces end in "Piece" and buttons in "Btn", so
	/// GameObject.Find lands on the slot.
	/// </summary>
	static Vector2 ScreenOf(string name) { return World.ScreenCenter(GameObject.Find(name)); }

	[Fact]
	public void MatchingQuizPlacesTokensOnSlotsAndConfirmSendsTheWrongOneBack()
	{
		World.Reset();
		OMUIGroup group = BuildMatchingQuiz();
		OMUIToken triangle = Token(group, "triangulo"), pentagon = Token(group, "pentagono");
		GameObject trianglePiece = triangle.worldToken.gameObject, pentagonPiece = pentagon.worldToken.gameObject;

		// select, then click the slot
		World.Click(triangle.gameObject);
		Assert.True(triangle.IsSelected());
		// A click on the slot places the selected token: its button hides, its piece shows on the
		// slot and the selection clears.
		World.Click(ScreenOf("triangulo"));
		Assert.False(triangle.gameObject.activeSelf);
		Assert.True(trianglePiece.activeSelf);
		Assert.Equal(new Vector3(-3, 1, 0), trianglePiece.transform.position);
		Assert.Null(group.Selected());

		// drag a token onto the other slot: a wrong one, held there until Confirm
		Vector2 pentagonAt = World.ScreenCenter(pentagon.gameObject);
		World.Drag(pentagonAt, ScreenOf("quadrado"));
		// The dragged button goes back to its old screen spot, though it stays hidden while its
		// piece holds the slot.
		Assert.Equal(pentagonAt, World.ScreenCenter(pentagon.gameObject));
		Assert.False(pentagon.gameObject.activeSelf);
		Assert.Equal(new Vector3(3, 1, 0), pentagonPiece.transform.position);

		// Confirm sends only the wrong pentagon back, button shown and piece hidden at its home
		// (3, -3, 0), and keeps the triangle.
		World.Click(GameObject.Find("Canvas/Tokens/ConfirmBtn"));
		Assert.True(pentagon.gameObject.activeSelf);
		Assert.True(pentagon.TokenEnabled);
		Assert.False(pentagonPiece.activeSelf);
		Assert.Equal(new Vector3(3, -3, 0), pentagonPiece.transform.position);
		Assert.False(triangle.gameObject.activeSelf);
		Assert.Equal(new Vector3(-3, 1, 0), trianglePiece.transform.position);

		// Reset also returns the correctly placed triangle to the panel.
		World.Click(GameObject.Find("Canvas/Tokens/ResetBtn"));
		Assert.True(triangle.gameObject.activeSelf);
		Assert.False(trianglePiece.activeSelf);
		Assert.Equal(new Vector3(-3, -3, 0), trianglePiece.transform.position);

		// a wrong token with no 3D piece comes back on Confirm too
		pentagon.worldToken = null;
		World.Drag(World.ScreenCenter(pentagon.gameObject), ScreenOf("quadrado"));
		Assert.False(pentagon.gameObject.activeSelf);
		World.Click(GameObject.Find("Canvas/Tokens/ConfirmBtn"));
		Assert.True(pentagon.gameObject.activeSelf);
	}

	[Fact]
	public void MatchingQuizSelectionRulesAndSlotsWithoutConfirmation()
	{
		World.Reset();
		OMUIGroup group = BuildMatchingQuiz(false);
		OMUIToken triangle = Token(group, "triangulo"), square = Token(group, "quadrado");
		// a second click on the selected token, or a click on empty space, unselects it
		Color normal = square.GetComponent<Image>().color;
		World.Click(square.gameObject);
		Assert.Same(square, group.Selected());
		// A selected token turns yellow, and unselecting restores the color it had before.
		Assert.Equal(Color.yellow, square.GetComponent<Image>().color);
		World.Click(square.gameObject);
		Assert.Null(group.Selected());
		Assert.Equal(normal, square.GetComponent<Image>().color);
		World.Click(square.gameObject);
		// (640, 650) is a screen point away from every button and slot.
		World.Click(new Vector2(640, 650));
		Assert.Null(group.Selected());

		// a wrong token is refused at once; the right one stays and fills the slot
		World.Click(square.gameObject);
		World.Click(ScreenOf("triangulo"));
		// Without confirmation the square is refused on the triangle's slot: its button stays, its
		// piece stays hidden and the selection clears.
		Assert.True(square.gameObject.activeSelf);
		Assert.False(square.worldToken.gameObject.activeSelf);
		Assert.Null(group.Selected());
		World.Drag(World.ScreenCenter(triangle.gameObject), ScreenOf("triangulo"));
		Assert.False(triangle.gameObject.activeSelf);
		Assert.Equal(new Vector3(-3, 1, 0), triangle.worldToken.transform.position);
		Assert.Null(group.Selected());
	}

	// ---- 5. keys into slots ----

	// Records the messages a key or a receiver gets.
	class KeyLog : MonoBehaviour
	{
		/// <summary>
		/// Each handler appends the message name and, where there is one, the other object's name,
		/// so tests can check order, e.g. "OnReceive Chave" then "OnReceiveEnd Chave".
		/// </summary>
		public List<string> seen = new List<string>();
		void ConnectedToReceiver(Exp_DragReceiver r) { seen.Add("ConnectedToReceiver " + r.name); }
		void OnReceive(Exp_DragKey k) { seen.Add("OnReceive " + k.name); }
		void OnReceiveEnd(Exp_DragKey k) { seen.Add("OnReceiveEnd " + k.name); }
		void OnRemove() { seen.Add("OnRemove"); }
		void BelongCheckFailed(Exp_DragKey k) { seen.Add("BelongCheckFailed " + k.name); }
		void KeyRemoved() { seen.Add("KeyRemoved"); }
		void ReturningToLastReceiver() { seen.Add("ReturningToLastReceiver"); }
	}

	// A lab scene: the camera with its rig, a receiver (its collider, anchors, target tag "Key") and keys.
	static Exp_DragReceiver BuildKeyLab()
	{
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<MCSGDefault>();
		GameObject slot = new GameObject("Fechadura", typeof(BoxCollider));
		slot.transform.position = new Vector3(3, 0, 0);
		Transform start = new GameObject("AnchorStart").transform, end = new GameObject("AnchorEnd").transform;
		start.SetParent(slot.transform, false);
		// AnchorStart is one unit toward the camera from the slot's center, where AnchorEnd sits,
		// so a key comes in from the front and ends at (3, 0, 0).
		start.localPosition = new Vector3(0, 0, -1);
		end.SetParent(slot.transform, false);
		end.localPosition = Vector3.zero;
		Exp_DragReceiver receiver = slot.AddComponent<Exp_DragReceiver>();
		receiver.anchorStart = start;
		receiver.anchorEnd = end;
		// Only keys whose keytag matches one of these tags are taken.
		receiver.targetTags.Add("Key");
		slot.AddComponent<KeyLog>();
		return receiver;
	}

	static Exp_DragKey Key(string name, Vector3 at, string tag = "Key")
	{
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.position = at;
		Exp_DragKey key = go.AddComponent<Exp_DragKey>();
		// The default tag "Key" matches the receiver's target tag; any other tag is refused.
		key.keytag = tag;
		go.AddComponent<KeyLog>();
		return key;
	}

	static List<string> Log(Component c) { return c.GetComponent<KeyLog>().seen; }

	static void DragTo(Component c, Vector3 world)
	{
		// The world point becomes a screen point through Camera.main, and the drag starts from the
		// key's own screen center.
		World.Drag(World.ScreenCenter(c.gameObject), Camera.main.WorldToScreenPoint(world));
		// 120 frames let a snap in or a return home finish before the test reads positions.
		PlayerLoop.RunFrames(120);
	}

	[Fact]
	public void KeyDraggedOntoAReceiverOfItsTagSnapsIn()
	{
		World.Reset();
		Exp_DragReceiver receiver = BuildKeyLab();
		Exp_DragKey key = Key("Chave", new Vector3(-3, 0, 0));
		PlayerLoop.RunFrames(2);
		DragTo(key, new Vector3(3, 0, 0));
		// Once the key is in, the receiver holds it as currKey and becomes its parent, with the
		// key at AnchorEnd's position.
		Assert.Same(key, receiver.currKey);
		Assert.Same(receiver.transform, key.transform.parent);
		World.Near(new Vector3(3, 0, 0), key.transform.position, 1e-3f);
		Assert.True(key.Connected());
		Assert.Contains("ConnectedToReceiver Fechadura", Log(key));
		Assert.Equal(new[] { "OnReceive Chave", "OnReceiveEnd Chave" }, Log(receiver));
		// The receiver's collider is disabled while it holds a key.
		Assert.False(receiver.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void KeysOfAnotherTagOrDroppedElsewhereGoBack()
	{
		World.Reset();
		Exp_DragReceiver receiver = BuildKeyLab();
		Exp_DragKey wrong = Key("Moeda", new Vector3(-3, 2, 0), "Coin");
		Exp_DragKey key = Key("Chave", new Vector3(-3, 0, 0));
		PlayerLoop.RunFrames(2);
		DragTo(wrong, new Vector3(3, 0, 0));
		// The Coin-tagged key is refused: the receiver stays empty and the key returns to its
		// start at (-3, 2, 0).
		Assert.Null(receiver.currKey);
		World.Near(new Vector3(-3, 2, 0), wrong.transform.position, 1e-3f);
		Assert.Contains("BelongCheckFailed Moeda", Log(receiver));

		// a key taken out of its receiver and dropped on nothing goes home
		DragTo(key, new Vector3(3, 0, 0));
		// The first drag puts the key in; the second pulls it out onto (0, -3, 0), where there is
		// no receiver.
		DragTo(key, new Vector3(0, -3, 0));
		Assert.Null(receiver.currKey);
		Assert.Null(key.transform.parent);
		World.Near(new Vector3(-3, 0, 0), key.transform.position, 1e-3f);
		Assert.False(key.Connected());
		Assert.Contains("KeyRemoved", Log(key));
		// The receiver's last message is OnRemove, and its collider is enabled again once it is
		// empty.
		Assert.Equal("OnRemove", Log(receiver)[Log(receiver).Count - 1]);
		Assert.True(receiver.GetComponent<Collider>().enabled);

		// one that keeps its receiver goes back to it
		key.persistReceiver = true;
		DragTo(key, new Vector3(3, 0, 0));
		DragTo(key, new Vector3(0, -3, 0));
		Assert.Contains("ReturningToLastReceiver", Log(key));
		Assert.Same(key, receiver.currKey);
		World.Near(new Vector3(3, 0, 0), key.transform.position, 1e-3f);
	}

	// ---- 7. interactive tips and help markers ----

	// An object built inactive, its components set as the scene holds them, then woken.
	static GameObject SceneObject(string name, Action<GameObject> set, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		// While the object is inactive the components added by set have not woken yet, so the
		// lists and fields set there are in place when activation wakes them.
		go.SetActive(false);
		set(go);
		go.SetActive(true);
		return go;
	}

	static GameObject Part(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays false keeps the part's local defaults under its parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// A lesson scene with a toggle tip (an arrow shown, a label hidden), a pulse tip (a particle burst) and an object
	// of the camera rig that blinks as a selectable tip.
	static void OpenSceneWithTips()
	{
		World.Lesson(() =>
		{
			SceneObject("Dica", go =>
			{
				GenericInteractiveTip tip = go.AddComponent<GenericInteractiveTip>();
				tip.tipsOn = new List<GameObject> { Part("Seta", go) };
				tip.tipsOff = new List<GameObject> { Part("Rotulo", go) };
			});
			SceneObject("Pulso", go =>
			{
				GameObject burst = Part("Particulas", go);
				burst.AddComponent<ParticleSystem>();
				go.AddComponent<PulseInteractiveParticleTip>().myTips = new List<GameObject> { burst };
			});
			SceneObject("Poligono", go =>
			{
				MCTGDefault target = go.AddComponent<MCTGDefault>();
				target.cameraPosition = Part("Camera Anchor", go).transform;
				// The rig target gets a camera anchor child and is told to show a blinker; the
				// BoxCollider comes from the component types passed below.
				target.shouldShowBlinker = true;
			}, typeof(BoxCollider));
		});
	}

	[Fact]
	public void TipButtonsToggleAndPulseTheirTipsAndBlinkTheRigsObjects()
	{
		World.Reset();
		OpenSceneWithTips();
		GameObject toggleBtn = TopButton("ToggleTipBtn"), pulseBtn = TopButton("PulsateTipBtn"), selectBtn = TopButton("SelectableTipBtn");
		Assert.True(toggleBtn.activeSelf && pulseBtn.activeSelf && selectBtn.activeSelf);
		// GameObject.Find only returns active objects, so the hidden arrow has to be reached
		// through Transform.Find while the active label can be found by path.
		GameObject arrow = GameObject.Find("Dica").transform.Find("Seta").gameObject, label = GameObject.Find("Dica/Rotulo");
		Assert.False(arrow.activeSelf);

		// Toggling on shows the tipsOn objects and hides the tipsOff ones; toggling again reverses
		// both.
		Press(toggleBtn);
		Assert.True(arrow.activeSelf);
		Assert.False(label.activeSelf);
		Assert.True(InteractivityManager.IsShowingToggle());
		Press(toggleBtn);
		Assert.False(arrow.activeSelf);
		Assert.True(label.activeSelf);

		ParticleSystem burst = GameObject.Find("Pulso/Particulas").GetComponent<ParticleSystem>();
		// The burst is stopped first, so isPlaying afterwards shows the press started it.
		burst.Stop();
		Press(pulseBtn);
		Assert.True(burst.isPlaying);

		// The blinker is a child named after the target with "_Blinker" appended.
		GameObject blinker = GameObject.Find("Poligono").transform.Find("Poligono_Blinker").gameObject;
		Assert.False(blinker.activeSelf);
		Press(selectBtn);
		Assert.True(blinker.activeSelf);
		// After 130 frames the blink is over and the blinker hidden again.
		PlayerLoop.RunFrames(130);
		Assert.False(blinker.activeSelf);
	}

	[Fact]
	public void TipButtonsShowOnlyWhileAShowableTipOfTheirKindExists()
	{
		World.Reset();
		OpenSceneWithTips();
		GameObject toggleBtn = TopButton("ToggleTipBtn"), pulseBtn = TopButton("PulsateTipBtn"), selectBtn = TopButton("SelectableTipBtn");
		GameObject dica = GameObject.Find("Dica"), arrow = dica.transform.Find("Seta").gameObject;
		Press(toggleBtn);
		// With all three tip objects inactive, one frame is enough for all three buttons to hide,
		// and the arrow is hidden with them.
		dica.SetActive(false);
		GameObject.Find("Pulso").SetActive(false);
		GameObject.Find("Poligono").SetActive(false);
		PlayerLoop.RunFrames(1);
		Assert.False(toggleBtn.activeSelf || pulseBtn.activeSelf || selectBtn.activeSelf);
		Assert.False(arrow.activeSelf);

		// a toggle tip that comes back while the toggle is on shows at once
		dica.SetActive(true);
		PlayerLoop.RunFrames(1);
		Assert.True(arrow.activeSelf);
		Assert.True(toggleBtn.activeSelf);
		Assert.False(pulseBtn.activeSelf || selectBtn.activeSelf);

		// the debugging tip is a toggle tip too
		dica.SetActive(false);
		// With Dica gone, a DebuggerInteractiveTip alone keeps the toggle button showing.
		new GameObject("Depurador").AddComponent<DebuggerInteractiveTip>();
		PlayerLoop.RunFrames(1);
		Assert.True(toggleBtn.activeSelf);
	}

	[Fact]
	public void HelpMarkersFollowTheirManagerAndIndicatorsPlay()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		World.EventSystem();
		GameObject arrow = new GameObject("Seta"), label = new GameObject("Rotulo");
		arrow.AddComponent<DidaticHelpMarker>().type = DidaticHelpMarker.toggleType.Active;
		label.AddComponent<DidaticHelpMarker>().type = DidaticHelpMarker.toggleType.InverseActive;
		DidaticHelpManager manager = new GameObject("DidaticHelpManager").AddComponent<DidaticHelpManager>();
		GameObject toggle = UIObject("AjudaToggle", World.Canvas, new Vector2(20, 20));
		toggle.AddComponent<Toggle>().onValueChanged.AddListener(manager.ToggleState);
		// Before the manager is turned on, Active markers start hidden and InverseActive markers
		// start shown.
		PlayerLoop.RunFrames(3);
		Assert.False(arrow.activeSelf);
		Assert.True(label.activeSelf);
		// The click flips the Toggle, whose listener turns the manager on: the arrow shows and the
		// label hides.
		World.Click(toggle);
		Assert.True(arrow.activeSelf);
		Assert.False(label.activeSelf);
		// ToggleState flips, while ToggleStateON and ToggleStateOFF set the state whatever it was.
		manager.ToggleState();
		Assert.False(arrow.activeSelf);
		manager.ToggleStateON();
		Assert.True(arrow.activeSelf);
		manager.ToggleStateOFF();
		Assert.True(label.activeSelf);

		// indicators are told to play
		GameObject ring = new GameObject("Anel"), start = new GameObject("A"), end = new GameObject("B");
		end.transform.position = new Vector3(0, 2, 0);
		Mover mover = ring.AddComponent<Mover>();
		mover.startPos = start.transform;
		mover.endPos = end.transform;
		// The ring moves from A at the origin to B at (0, 2, 0) in endTime 0.5, which the 60
		// frames after Play outlast.
		mover.endTime = 0.5f;
		InteractionIndicatorManager indicators = new GameObject("Indicadores").AddComponent<InteractionIndicatorManager>();
		indicators.indicators = new List<GameObject>();
		indicators.AddItem(ring);
		PlayerLoop.RunFrames(2);
		indicators.Play();
		PlayerLoop.RunFrames(60);
		World.Near(new Vector3(0, 2, 0), ring.transform.position, 1e-3f);

		// a lab object's particle indicators are off while it is not selected, unless it shows no tips
		GameObject glow = new GameObject("Brilho");
		MirroringBehaviour lab = new GameObject("Espelho").AddComponent<MirroringBehaviour>();
		lab.toMirror = new GameObject("Imagem");
		lab.particleIndicators = new[] { glow };
		// One frame in, the glow is off because the lab object is not selected.
		PlayerLoop.RunFrames(1);
		Assert.False(glow.activeSelf);
		// With showTips false the glow, turned back on, stays on through the next frame.
		lab.showTips = false;
		glow.SetActive(true);
		PlayerLoop.RunFrames(1);
		Assert.True(glow.activeSelf);
	}
}
