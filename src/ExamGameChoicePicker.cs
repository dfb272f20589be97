/*
 * Runs one multiple-choice round. Its toggles act as a single-choice group, the decide button is
 * enabled only while one is on, and a fill image drains as a countdown. Deciding reports the
 * chosen toggle's GameObject name to choiceListener and freezes the clock. While the clock is at
 * or below zero, timeOverListener fires on every frame. ResetPicker restores full time and clears
 * the toggles for the next question.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ExamGameChoicePicker : MonoBehaviour {

  public List<Toggle> choicesToggles;
  public Button decideBtn;
  public Image timer;
  public float time = 120f;
  /// <summary>
  /// The full duration. The fill is time / totalTime, so 60 seconds left of 120 shows half, and
  /// AddTimeToClock percentages are fractions of this value.
  /// </summary>
  private float totalTime = 120;
  public float timeScale = 1f;
  
  public delegate void AlternativeListener(string alternative);
  public AlternativeListener choiceListener;
  
  public delegate void TimeOverListener();
  public TimeOverListener timeOverListener;
  
  // Use this for initialization
  void Start () {
    
    foreach (Toggle t in choicesToggles) {
      //Unity fix: do not use iterator local variable inside delegate
      Toggle target = t;
      t.onValueChanged.AddListener(
        (bool b) => ToggleChanged(b, target)
      );
    }
    
    decideBtn.onClick.AddListener(DecisionMade);
    
    ResetPicker();
  }
  
  // Update is called once per frame
  void Update () {
    time -= Time.deltaTime * timeScale;  
    SetTimeRemaining(time / totalTime);
  }
  
  public void ResetPicker() {
    time = totalTime;
    timeScale = 1f;
    SetTimeRemaining(1f);
    foreach (Toggle t in choicesToggles) {
      t.isOn = false;
      t.interactable = true;
    }
    decideBtn.interactable = false;
  }
  
  /// <summary>
  /// Switching the other toggles off raises their own onValueChanged with false, which only
  /// recomputes the button state.
  /// </summary>
  private void ToggleChanged(bool active, Toggle t) {
    if (active) {
      foreach (Toggle t2 in choicesToggles) {
        if (t2 != t) {
          t2.isOn = false;
        }
      }
    }
    
    decideBtn.interactable = false;
    foreach (Toggle t2 in choicesToggles) {
      if (t2.isOn) {
        decideBtn.interactable = true;
      }
    }
  }
  
  public void DecisionMade() {
    foreach (Toggle t in choicesToggles) {
      if (t.isOn) {
        //Reports back
        if (choiceListener != null) {
          choiceListener(t.name);
        }
        SetTimeRemaining(1f);
        // A zero timeScale stops the countdown until ResetPicker sets it back to 1.
        timeScale = 0;
      }
    }  
  }
  
  public void SetChoicesInactive(List<string> choices) {
    foreach (Toggle t in choicesToggles) {
      t.isOn = false;
      if (choices.Contains(t.gameObject.name)) {
        t.interactable = false;
      } else {
        t.interactable = true;
      }
    }
  }
  
  public void AddTimeToClock(float percentage) {
    time+= totalTime*(percentage);
    if (time > totalTime) time = totalTime; //Clamp
  }
  
  private void SetTimeRemaining(float t) {
    timer.fillAmount = Mathf.Clamp01(t);
    if (t <= 0) {
      if (timeOverListener != null) {
        timeOverListener();
      }
    }
  }
}
