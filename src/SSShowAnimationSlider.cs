/*
 * Gives the user a slider and a play/pause button to scrub one Animator state during a step. The
 * slider UI is built from a style resource on first entry and is then only shown or hidden by
 * later entries and exits. While the slider is held, Update freezes the animator on the slider's
 * normalized time. Otherwise Update runs the animator and moves the slider along with playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SSShowAnimationSlider : StepSetupObj {

	public Animator animator;
	public string animationToControl = "";
	public float initAnimationSpeed = 1f;

	/// <summary>
	/// Is 1 while playing and 0 while paused; it multiplies initAnimationSpeed wherever the
	/// animator speed is set.
	/// </summary>
	private float pauseMultiplyer = 1f;

	private GameObject mySliderGO;
	private Slider mySlider;
	private GameObject playIcon;
	private GameObject pauseIcon;

	private SliderClickHoldAndDragListener sliderListener;
	public float normalizedInitTime;

	public override void EnterStep () {

		if (mySliderGO == null)
			StartSlider ();

		mySliderGO.SetActive (true);

		mySlider.value = normalizedInitTime;
		animator.Play (animationToControl, 0, normalizedInitTime);
		animator.speed = initAnimationSpeed * pauseMultiplyer;
	}

	public override void ExitStep () {
		
		if(mySliderGO != null)
			mySliderGO.SetActive(false);

	}

	public override void RefreshStep (){
		EnterStep ();
	}

	public override void InterruptStep () {

	}


	void StartSlider(){

		mySliderGO = GameObject.Instantiate (StyleManager.GetResource<GameObject>("MOAnimationSlider"));
		mySliderGO.GetComponent<RectTransform> ().SetParent (CanvasManager.GetOverlayCanvasGO ().GetComponent<RectTransform> (), false);
		mySlider  = mySliderGO.GetComponent<Slider> ();
		sliderListener = mySliderGO.GetComponent<SliderClickHoldAndDragListener> ();

		sliderListener.RegisterListener (this.AnimationSliderDragged, false);

		// Controls are found by their child names, and inactive children are included so the
		// hidden icon is found too.
		foreach (RectTransform r in mySliderGO.GetComponentsInChildren<RectTransform>(true)) {
			if (r.gameObject.name == "PlayPauseBtn") {
				r.gameObject.GetComponent<Button> ().onClick.AddListener (this.PlayPauseBtnPressed);

			} else if (r.gameObject.name == "IconPlay") {
				playIcon = r.gameObject;
			} else if (r.gameObject.name == "IconPause") {
				pauseIcon = r.gameObject;
			}
		}

		pauseIcon.SetActive (true);
		playIcon.SetActive (false);
	}

	public void AnimationSliderDragged(float value){
		animator.Play (animationToControl, 0, mySlider.value);
		// The zero speed lasts only until the next Update, which restores speed from the pause
		// state once the slider is no longer held.
		animator.speed = 0;
	}

	public void PlayPauseBtnPressed(){
		if (pauseMultiplyer > .01f) {
			pauseMultiplyer = 0;
			pauseIcon.SetActive (false);
			playIcon.SetActive (true);
		} else {
			pauseMultiplyer = 1;
			pauseIcon.SetActive (true);
			playIcon.SetActive (false);
		}
	}

	void Update(){
		if (mySliderGO == null || mySliderGO.activeInHierarchy == false)
			return;
		
		if (sliderListener.isHeldDown) {
			animator.speed = 0;
			animator.Play (animationToControl, 0, mySlider.value);
		} else {
			animator.speed = initAnimationSpeed * pauseMultiplyer;
			mySlider.value = animator.GetCurrentAnimatorStateInfo (0).normalizedTime;
		}

	}
}
