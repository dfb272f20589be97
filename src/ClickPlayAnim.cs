using UnityEngine;
using UnityEngine.Events;

public class ClickPlayAnim : MonoBehaviour
{
	public Collider targetCollider;

	public int targetButton;

	public Animator targetAnimator;

	public ClickPlayAnim.onSecond toDoOnSecondClick = ClickPlayAnim.onSecond.restart;

	public string stateName = "";

	private void Start()
	{
		if (this.targetCollider == null)
		{
			this.targetCollider = base.gameObject.GetComponent<Collider>();
		}
		if (this.targetAnimator == null)
		{
			this.targetAnimator = base.gameObject.GetComponent<Animator>();
		}
		ScreenInput.ShortClick(new UnityAction(this.DoClick), this.targetCollider, this.targetButton);
		// Starts frozen, so the first click counts as a start and not as a second click.
		this.targetAnimator.speed = 0f;
	}

	private void DoClick()
	{
		if (this.targetAnimator.speed == 0f)
		{
			// A pausePlay pause resumes where it stopped.
			if (this.toDoOnSecondClick != ClickPlayAnim.onSecond.pausePlay || !this.targetAnimator.GetCurrentAnimatorStateInfo(0).IsName(this.stateName))
				this.targetAnimator.Play(this.stateName, 0, 0f);
			this.targetAnimator.speed = 1f;
		}
		else
		{
			switch (this.toDoOnSecondClick)
			{
			case ClickPlayAnim.onSecond.pausePlay:
				this.targetAnimator.speed = 0f;
				// A pause at or past the end rewinds to the start, so the next click plays again
				// and does not resume at the final frame.
				if (this.targetAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f - Mathf.Epsilon)
				{
					this.targetAnimator.Play(this.stateName, 0, 0f);
				}
				break;
			case ClickPlayAnim.onSecond.rewind:
				this.targetAnimator.Play(this.stateName, 0, 0f);
				this.targetAnimator.speed = 0f;
				break;
			case ClickPlayAnim.onSecond.restart:
				this.targetAnimator.Play(this.stateName, 0, 0f);
				this.targetAnimator.speed = 1f;
				break;
			}
		}
	}

	public enum onSecond
	{
		pausePlay,
		rewind,
		restart,
		none
	}
}
