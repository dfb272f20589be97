using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserQuizGOHandler : MonoBehaviour
{
    public Text questionText;
    public ToggleGroup toggleGroup;
    public Toggle[] alternativesToggles;
    public Text[] alternativesTexts;

    private Dictionary<string, Question.Alternative> alternativesByToggleName;
    public Button answerButton;
    public Button backButton;
    public Button nextButton;

    public Image nextIcon;
    public Image doneIcon;

    public GameObject successPopup;
    public Button     successGoBackBtn;
    public Button     successGoNextBtn;

    public GameObject failPopup;
    public Button     failGoBackBtn;
    public Button     failGoNextBtn;

    public GameObject incompleteWarning;
    public Button     introMoveOn;

    public delegate void AlternativeChoosen(Question.Alternative chosen);
    public          AlternativeChoosen answerListener;

    public delegate void UserMovedAwayFromQuiz();
    public          UserMovedAwayFromQuiz backListener;
    public          UserMovedAwayFromQuiz nextListener;

    public UserMovedAwayFromQuiz reviewContentListener;
    public UserMovedAwayFromQuiz continueListener;

    // Use this for initialization
    IEnumerator Start()
    {
        // offsetMax is held at (1,1) for one frame and reset to zero after the yield below, so the
        // final rect is unchanged.
        gameObject.GetComponent<RectTransform>().offsetMax = Vector2.one;
        foreach (Toggle toggle in alternativesToggles)
        {
            toggle.onValueChanged.AddListener((bool b) => SomeToggleChanged());
        }
        answerButton.onClick.AddListener(() => UserClickedOnAnswer());
        backButton.onClick.AddListener(() => UserClickedOnBack());
        nextButton.onClick.AddListener(() => UserClickedOnNext());

        successGoNextBtn.onClick.AddListener(() => UserRequestedContinue());
        failGoNextBtn.onClick.AddListener(() => UserRequestedContinue());
        successGoBackBtn.onClick.AddListener(() => UserRequestedBackToContent());
        failGoBackBtn.onClick.AddListener(() => UserRequestedBackToContent());
        introMoveOn.onClick.AddListener(() => UserRequestedContinue());

        // The last step in the track shows the done icon, every other step the next icon. The
        // count covers all steps, not only quizzes.
        int myQuizIx = TrackManager.GetCurrentTrack().GetIndex(TrackManager.GetCurrentTrack().Current().Id);
        int totalQuizzes = TrackManager.GetCurrentTrack().GetAllSteps().Count;
        if (myQuizIx == totalQuizzes - 1)
        {
            nextIcon.gameObject.SetActive(false);
        }
        else
        {
            doneIcon.gameObject.SetActive(false);
        }

        // Next stays hidden until the step's "Answer" view has been recorded at least once.
        if (StepRecorder.GetRecorder().GetView(TrackManager.GetCurrentTrack().Current().Id + "Answer", TrackManager.GetCurrentTrack().Current().SceneId) == 0)
        {
            nextButton.gameObject.SetActive(false);
        }

        yield return null;
        gameObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
    }

    /// <summary>
    /// Populates this with the info from the question, prepping it to be displayed.
    /// </summary>
    public void SetupQuestion(Question q, Exam exam, AlternativeChoosen answerListener, UserMovedAwayFromQuiz backListener, UserMovedAwayFromQuiz nextListener)
    {
        this.answerListener = answerListener;
        this.backListener = backListener;
        this.nextListener = nextListener;

        alternativesByToggleName = new Dictionary<string, Question.Alternative>();
        questionText.text        = exam.GetText(q.id);
        int altCount = 0;
        // Alternatives map to toggles by position. Toggle GameObject names must be unique or Add
        // throws.
        foreach (Question.Alternative alternative in q.alternatives)
        {
            // This return also skips hiding unused toggles and clearing the group below.
            if (altCount >= alternativesToggles.Length)
            {
                Debug.LogError("Too many alternatives for this question, ignoring some");
                return;
            }
            alternativesTexts[altCount].text = exam.GetText(alternative.id);
            alternativesByToggleName.Add(alternativesToggles[altCount].gameObject.name, alternative);
            altCount++;
        }
        // Hidden toggles are never shown again here, so each instance serves one question.
        for (int i = altCount; i < alternativesToggles.Length; i++)
        {
            alternativesToggles[i].gameObject.SetActive(false);
        }

        // Passing true sends change notifications, so SomeToggleChanged updates the answer button
        // for any toggle turned off.
        toggleGroup.SetAllTogglesOff(true);
    }

    /// <summary>
    /// Whwn the user clicks to answer the question, first detect which answer they chose,
    /// then notify whoever is listening on the answerListener
    /// </summary>
    public void UserClickedOnAnswer()
    {
        // Only the first active toggle is reported. The return stops after one callback.
        foreach (Toggle toggle in toggleGroup.ActiveToggles())
        {
            answerListener(alternativesByToggleName[toggle.gameObject.name]);
            return;
        }
        // Reached only when no toggle is on, in which case the listener gets null.
        Debug.LogError("Answering with null alternative, should not happen.");
        answerListener(null);
    }

    /// <summary>
    /// When the user clicks next, notify whoever is listening on the nextListener
    /// </summary>
    public void UserClickedOnNext()
    {
        // SetupQuestion must run before any click, since listeners are called without null checks.
        nextListener();
    }

    /// <summary>
    /// When the user clicks to go back, notify whoever is listening on the backListener
    /// </summary>
    public void UserClickedOnBack()
    {
        backListener();
    }

    /// <summary>
    /// Shows results for this question: either success or fail, since the user answered it already
    /// </summary>
    public void ShowPopup(bool success, bool hasCompletedTest, UserMovedAwayFromQuiz reviewListener, UserMovedAwayFromQuiz continueListener)
    {
        reviewContentListener = reviewListener;
        // Each call replaces both listeners, so the popup buttons report to the latest ones.
        this.continueListener = continueListener;
        if (success)
        {
            successPopup.SetActive(true);
        }
        else
        {
            failPopup.SetActive(true);
        }
        // When the test is not completed, incompleteWarning is left as it is.
        if (hasCompletedTest)
        {
            incompleteWarning.SetActive(false);
        }
    }

    /// <summary>
    /// When the user decides to review the content we notify those listening on the reviewContentListener
    /// </summary>
    public void UserRequestedBackToContent()
    {
        reviewContentListener();
    }

    /// <summary>
    /// When the user decides to continue we notify those listening on the continueListener
    /// </summary>
    public void UserRequestedContinue()
    {
        continueListener();
    }

    /// <summary>
    /// Checks the state of toggles, so we can enable or disable the answer buttio accorndingly.
    /// </summary>
    public void SomeToggleChanged()
    {
        // Answering is possible only while some toggle is on.
        answerButton.interactable = toggleGroup.AnyTogglesOn();
    }
}
