/*
 * Drives a stopwatch display. A button toggles between playing and paused, swaps the play and
 * pause icons, and calls whichever play or pause callback another component registered.
 * SetTimeOnClock writes a number of seconds to the text as minutes, seconds and hundredths.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICronometro : MonoBehaviour {

    public Text myText;
    public Button myPlayPauseBtn;
    public GameObject playIcon;
    public GameObject pauseIcon;

    public bool runByMyself = false;
    bool playing = false;
    public delegate void CronometroListener();
    CronometroListener playListener;
    CronometroListener pauseListener;

    bool initialized = false;

    // Use this for initialization
    void Start () {
        Initialize();
    }

    void Initialize(){
        // This guard makes sure the click handler is added to the button only once.
        if (initialized == true) { return; }
        initialized = true;
        myPlayPauseBtn.onClick.AddListener(ClickOnMyButton);
    }

    void ClickOnMyButton()
    {
        TogglePlayPause();
        // The toggle runs first, so exactly one of the two callbacks fires, and it matches the new
        // state.
        if (playing && playListener != null) {
			playListener ();
		}
        if (!playing && pauseListener != null) {
			pauseListener ();
		}
    }

	public void RegisterPlayListener(CronometroListener target){
		// Assignment replaces any earlier listener rather than adding to it.
		playListener = target;
	}

	public void RegisterPauseListener(CronometroListener target){
		pauseListener = target;
	}

	public void SetPlaying(){
		playing = true;
		AdjustIcons ();
	}
	public void SetPaused(){
		playing = false;
		AdjustIcons ();
	}
	public void TogglePlayPause(){
		playing = !playing;
		AdjustIcons ();
	}

	void AdjustIcons(){
		playIcon.SetActive (!playing);
		pauseIcon.SetActive (playing);
	}

	public void SetTimeOnClock(float time){
		TimeSpan span = TimeSpan.FromSeconds(time);
		// Shows minutes, seconds and hundredths, so 1.234 becomes "00:01:23" and 75 s "01:15:00".
		myText.text = ((int)span.TotalMinutes).ToString("00") + ":" + span.Seconds.ToString("00") + ":"+ span.Milliseconds.ToString("000").Substring(0,2);
	}

}
