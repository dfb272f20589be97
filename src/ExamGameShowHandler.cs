/*
 * Plays a timed quiz. It builds an Exam from a loaded bank and shows its questions one at a time
 * through the choice picker. Each swap fades the tweened canvas groups out, fills in the text, an
 * optional image and five alternatives, and fades them back in while the tools are locked. A right
 * answer raises the score and advances, and a wrong one shows the failure popup. Reaching
 * sizeInQuestions shows victory. The skip, time, vote and wheel tools act on the current question.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;

public class ExamGameShowHandler : MonoBehaviour
{
  private Exam myExam;
  
  public ExamGameChoicePicker choicePicker;
  public GameObject[] scoreShowerGOs;
  
  public Text questionText;

	public Image questionImage;
	private LayoutElement questionImageElement;

  public ScrollRect questionHolderScroll;
	private RectTransform questionHolderRect;
  
  public Text[] optionsTexts;
  public GameObject[] optionsTextHolders;

  public Image[] optionsImages;
  public GameObject optionsGrid; // activate or deactive the image Holder

  /// <summary>
  /// The alternative at index i is stored under alternativeKeys[i], matching the picker's toggle
  /// names, so a question can hold at most five alternatives.
  /// </summary>
  private string[] alternativeKeys = {"A", "B", "C", "D", "E"};
  
  private Dictionary<string, Question.Alternative> alternativesByKey;
  
  public GameObject voteResultPopup;
  public Slider[] alternativeVoteSliders;
  /// <summary>
  /// One normalized vote share per key, summing to 1; FillVoteValues animates the sliders toward
  /// them.
  /// </summary>
  private float[] alternativeVoteValues;
  
  public GameObject wheelResultPopup;
  public Text wheelFeedback; 
  public string numberFeedback = "Vamos eliminar X alternativas!";
  public RectTransform wheel;

  public CanvasGroup[] tweeners;
  public SpecialGameButton[] specialButtons;
  /// <summary>
  /// These objects are hidden during a swap. The first entry must carry a CanvasGroup, whose alpha
  /// is zeroed there.
  /// </summary>
  public GameObject[] interactablesToShutOffOnTween;
  private float fadeTime = 0.5f;
  
  public GameObject victoryPopup;
  public GameObject failurePopup;
  public GameObject timeOverPopup;
  
  public string examName = "exam1";
  public int sizeInQuestions = 7;
  public int jumpsAvailable = 2;
  
  private int showingQuestion;
  private int score;
  
	// Use this for initialization
  void Start ()
  {
    if (optionsTexts.Length != 5 || optionsTextHolders.Length != 5) {
      Debug.LogError("Imporperly setup Exam structure, not enough injected options");
    }
    
    ExamBank bank = new ExamBank();
    bank.Load("Exams/"+examName);
    // Asks for sizeInQuestions + jumpsAvailable questions (7 + 2 = 9 by default), so using every
    // skip can still leave enough questions to reach the score.
    myExam = new Exam(bank, sizeInQuestions + jumpsAvailable, true, false, "");
    
    choicePicker.choiceListener = UserPickedAnAlternative;
    choicePicker.timeOverListener = TimeEndedOnQuestion;
    alternativesByKey = new Dictionary<string, Question.Alternative>();
   
    questionHolderRect = questionHolderScroll.GetComponent<RectTransform>();
    questionImageElement = questionImage.GetComponent<LayoutElement>();

    // Only the shower at index score is active, so element k displays a score of k; one element is
    // needed per score from 0 to sizeInQuestions - 1.
    for (int i = 0; i < scoreShowerGOs.Length; i++) {
      scoreShowerGOs[i].SetActive(i == score);
    }
    
    StartCoroutine(SetUpQuestion(myExam.questions[0]));
  }
  
  void Update() {
    if (Input.GetKeyDown(KeyCode.N)) {
      ShowNextQuestion();
    }
  }
  
  IEnumerator SetUpQuestion(Question q) {
    foreach (SpecialGameButton b in specialButtons) {
      b.allowUse = false;
    }
    foreach (GameObject go in interactablesToShutOffOnTween) {
      go.SetActive(false);
    }
    interactablesToShutOffOnTween[0].GetComponent<CanvasGroup>().alpha = 0f;
    
    float fade = 1f;
    // Fade-out: fade drops by deltaTime / fadeTime each frame, so 0.5 s at 60 fps takes about 30
    // frames. Mathf.Min keeps groups that are already dimmer from brightening.
    while (fade > 0.001f) {
      yield return null;
      fade -= Time.deltaTime / fadeTime;
      fade = Mathf.Clamp01(fade);
      
      foreach (CanvasGroup cg in tweeners) {
        cg.alpha = Mathf.Min(cg.alpha, fade);
      }
    }
    
    //Text
    string question = myExam.GetText(q.id);
    string imageString = "";
	
    // Only the first [IMG:name] tag is used. Its name locates a sprite under Exams/Images, and the
    // tag is cut from the displayed text.
    Regex imageRegex = new Regex(@"\[IMG\:(.+?)\]");
    if (imageRegex.IsMatch(question)) {
      imageString = imageRegex.Match(question).Groups[1].ToString();
      question = question.Replace("[IMG:"+imageString+"]", "");
      questionImage.gameObject.SetActive(true);
      Sprite s = ZalreviaResources.Load<Sprite>("Exams/Images/"+imageString);
      questionImage.sprite = s;
      
      // Images wider than the holder shrink to its width and keep their aspect. A 1200x600 sprite
      // in an 800-wide holder gets ratio 0.667 and shows at 800x400; narrower images keep their
      // size.
      float heightRatio = s.textureRect.height / s.textureRect.width;
      
      float ratio = 1f;
      if (s.textureRect.width > questionHolderRect.rect.width) {
        ratio = questionHolderRect.rect.width / s.textureRect.width;
      }  
      
      questionImageElement.preferredWidth = s.textureRect.width * ratio;
      questionImageElement.preferredHeight = s.textureRect.width * ratio * heightRatio;
		
    } else {
      questionImage.gameObject.SetActive(false);
    }
		
    questionText.text = question;
    
    //Alternatives
    int i = 0;
    alternativesByKey.Clear();
    bool hasImages = false;
    foreach (Question.Alternative a in q.alternatives) {
      string alternativeText = myExam.GetText(a.id);
      Regex optionsRegex = new Regex(@"\[IMG\:(.+?)\]");
      if (optionsRegex.IsMatch(alternativeText)) {
        hasImages = true;
        string optionString = optionsRegex.Match(alternativeText).Groups[1].ToString();
        optionsImages[i].sprite = ZalreviaResources.Load<Sprite>("Exams/Images/"+optionString);
        optionsTexts[i].text = "";
      } else {
        // Any image alternative selects the image layout; text alternatives leave their image slot empty.
        optionsImages[i].sprite = null;
        optionsTexts[i].text = alternativeText;
      }
      alternativesByKey.Add(alternativeKeys[i], a);
      i++;
    }
     for (int j=0; j < optionsTextHolders.Length; j++ ) {
       optionsTextHolders[j].SetActive(!hasImages);
     }
     optionsGrid.SetActive(hasImages);
	  
    //This should always stay on top
    questionHolderScroll.verticalNormalizedPosition = 1f;
	
    // The clock restarts here, while the content is still hidden, so it runs during the fade-in.
    choicePicker.ResetPicker();
    
    fade = 1f;
    while (fade > 0.001f) {
      yield return null;
      fade -= Time.deltaTime / fadeTime;
      fade = Mathf.Clamp01(fade);
      
      foreach (CanvasGroup cg in tweeners) {
        cg.alpha = 1f - fade;
      }
    }
    
    foreach (SpecialGameButton b in specialButtons) {
      b.allowUse = true;
    }
    foreach (GameObject go in interactablesToShutOffOnTween) {
      go.SetActive(true);
    }
    
  }
  
  private void ShowNextQuestion() {
    showingQuestion++;
    if (showingQuestion < myExam.questions.Count) {
      StartCoroutine(SetUpQuestion(myExam.questions[showingQuestion]));
    } else {
      Debug.LogError("Should have ended the exam by now, out of questions");
      victoryPopup.SetActive(true);
    }
  }
  
  private void UserPickedAnAlternative(string alternative) {
    // alternative is the chosen toggle's GameObject name. An unknown name logs an error, yet it
    // still reaches the score check and advances.
    if (alternativesByKey.ContainsKey(alternative)) {
      if (alternativesByKey[alternative].correct) {
        score++;
      } else {
        failurePopup.SetActive(true);
        return; //Sai antes de continuar
      }
    } else {
      Debug.LogError("Got answer " +alternative+" but could not find alternative in dictionary");
    }
    
    // With sizeInQuestions = 7, the seventh right answer shows victory instead of loading another
    // question.
    if (score >= sizeInQuestions) {
      //Provas escrita concluída!
      victoryPopup.SetActive(true);
      return;
    }    
    
    for (int i = 0; i < scoreShowerGOs.Length; i++) {
      scoreShowerGOs[i].SetActive(i == score);
    }
    ShowNextQuestion();
  }
  
  public void UseSkipTool() {
    ShowNextQuestion();
  }
  
  public void UseTimeTool() {
    choicePicker.AddTimeToClock(1f);
  }
  
  public void UseVoteTool() {
    
    //Não deve dar uma vantagem tão grande
    choicePicker.AddTimeToClock(0.2f);
    
    foreach (Slider s in alternativeVoteSliders) {
      s.value = 0;
    }
    voteResultPopup.SetActive(true);
    
    //Generate a ranking for alternatives
    alternativeVoteValues = new float[5];
    float total = 0;
    // Expects keys A to E. The correct answer draws from a random floor of 30 to 50 up to 100;
    // wrong ones draw from 0 to their own cap of 10 to 80. The correct answer usually leads, but
    // not always. For example, 70, 20, 5, 30 and 25 total 150 and normalize to 0.47, 0.13, 0.03,
    // 0.2 and 0.17.
    for (int i = 0; i < 5; i++) {
      float percentage = 0;
      if (alternativesByKey[alternativeKeys[i]].correct) {
        percentage = Random.Range(Random.Range(30f, 50f), 100f);
      } else {
        float maxVotesForMe = Random.Range(10f, 80f);
        percentage = Random.Range(0f, maxVotesForMe);
      }
      alternativeVoteValues[i] = percentage;
      total += percentage;
    }
    
    //Normalize for them to add up to 100%
    for (int i = 0; i < 5; i++) {
      alternativeVoteValues[i] = alternativeVoteValues[i] / total;
    } 
    
    StartCoroutine(FillVoteValues());
  }
  
  IEnumerator FillVoteValues() {
    //Show those values
    float totalTime = 1.5f;
    float timeToFilled = totalTime;
    
    while (timeToFilled > 0) {
      yield return null;
      timeToFilled -= Time.deltaTime;
      
      float pingPong = (totalTime - timeToFilled)/totalTime;
      
      for (int i = 0; i < alternativeVoteSliders.Length; i++) {
        alternativeVoteSliders[i].value = alternativeVoteValues[i] * pingPong;
      }
    }
    
    for (int i = 0; i < alternativeVoteSliders.Length; i++) {
      alternativeVoteSliders[i].value = alternativeVoteValues[i];
    }
  }
  
  public void UseWheelTool() {
    choicePicker.AddTimeToClock(0.2f);
    
    //Wheel rotation
    
    //Decide new rotation
    int value = Random.Range(0, 8);
    float rotationValue = 46f * (float)value;
    
    wheel.RotateAround(wheel.position, Vector3.back, rotationValue);
    
    //Show popup
    wheelResultPopup.SetActive(true);
    
    //Start ROTATING
    StartCoroutine(RotateTheWheel());
  }
  
  /// <summary>
  /// Freezes the picker clock during the spin. The wheel accelerates at 800 deg/s² for 0.5 s to
  /// about 400 deg/s, then slows at 80 deg/s² for about 5 s, turning roughly 1100 degrees in total.
  /// </summary>
  IEnumerator RotateTheWheel() {
    float currSpeed = 0f;
    
    float accTime = 0.5f;
    float acc = 800f;
    float dec = -80f;
    
    choicePicker.timeScale = 0;
    
    while (accTime > 0) {
      yield return null;
      accTime -= Time.deltaTime;
      currSpeed += acc * Time.deltaTime;
      wheel.RotateAround(wheel.position, Vector3.back, currSpeed * Time.deltaTime);    
      wheelFeedback.text = "";
    }

    while (currSpeed > 0) {
      yield return null;
      currSpeed += dec * Time.deltaTime;
      wheel.RotateAround(wheel.position, Vector3.back, currSpeed * Time.deltaTime);    
      wheelFeedback.text = numberFeedback.Replace("X", GetWheelNumber().ToString());
    }
    
    yield return new WaitForSeconds(2f);
    //Decide n of alternatives
    int n = GetWheelNumber();
    List<string> alternativesToDelete = new List<string>(new string[]{"A", "B", "C", "D", "E"});
    
    for (int i = 0; i < 5; i++) {
      if (alternativesByKey[alternativesToDelete[i]].correct) {
        alternativesToDelete.RemoveAt(i);
        break;
      }
    }
    
    int actualN = alternativesToDelete.Count - n;
    for (int i = 0; i < actualN; i++) {
      alternativesToDelete.RemoveAt(Random.Range(0, alternativesToDelete.Count));
    }
    
    //Decide alternatives that are eliminated
    choicePicker.SetChoicesInactive(alternativesToDelete);
    //Get back time flow
    choicePicker.timeScale = 1;
    wheelResultPopup.SetActive(false);
  }
  
  /// <summary>
  /// Maps the z angle to 0, 1 or 2 in 45-degree sectors that repeat every 180 degrees. Angles from
  /// 0 to 45 and from 180 to 225, including exactly 45 and 225, give the default of 3.
  /// </summary>
  private int GetWheelNumber() {
    float angle = wheel.eulerAngles.z;
    int value = 3;
    if (angle > 45f && angle < 90f) {
      value = 0;
    } else if (angle >= 90f && angle < 135f) {
      value = 1;
    } else if (angle >= 135f && angle < 180f) {
      value = 2;
    } else if (angle > 225 && angle < 270f) {
      value = 0;
    } else if (angle >= 270 && angle < 315f) {
      value = 1;
    } else if (angle >= 315 && angle < 360f) {
      value = 2;
    }
    return value;
  }
  
  public void TimeEndedOnQuestion() {
    timeOverPopup.SetActive(true);
  }
  
  public void EndExam() {
    Debug.Log("Ended exam, score is "+score);
    Destroy(this.gameObject);
  }
}
