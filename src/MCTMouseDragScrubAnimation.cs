/*
 * Uses drag input, delivered as a rotation, to scrub animator states instead of turning the
 * camera. Horizontal drag moves the normalized time of xAnimation on xLayer, and vertical drag
 * moves that of yAnimation on yLayer, each clamped to 0..1. Update pauses the animator during
 * annotation editing and restores its previous speed afterwards. Hashes are computed on the first
 * RotateBy call.
 */
using UnityEngine;

public class MCTMouseDragScrubAnimation : MCTRotate
{
	public int targetButton;

	public Animator animator;

	public int xLayer;
	int xHash;
	public string xAnimation = "Anim";
	public float xSensitivity = 1;

	public int yLayer;
	int yHash;
	public string yAnimation = "Anim";
	public float ySensitivity = 1;

    public float animatorInitialSpeed = 1;

	bool initialized = false;

	public float xNorm;
	float yNorm;

    void OnEnable()
    {
        if(animator != null)
            animator.speed = animatorInitialSpeed;
    }

    float lastSpeed;
    void Update()
    {
        // lastSpeed keeps the paused speed for restoring, and a zero lastSpeed means nothing was
        // paused here.
        if (AnnotationManagerMk2.editing && animator.speed != 0)
        {
            lastSpeed = animator.speed;
            animator.speed = 0;
        }
        else if (!AnnotationManagerMk2.editing && animator.speed == 0 && lastSpeed != 0)
        {
            animator.speed = lastSpeed;
            lastSpeed = 0;
        }
    }

	public override void RotateBy(Vector3 delta, MCam cam)
	{
		if (!initialized)
		{
			initialized = true;
			if (animator == null)
			{
				enabled = false;
				Debug.LogError("Improperly setup MCTMouseDragScrubAnimation, disabling self. (No animator)");
			}

			xHash = Animator.StringToHash(xAnimation);
			yHash = Animator.StringToHash(yAnimation);
		}

		//get the state and time of the previous animation
		if (animator.layerCount > xLayer && xLayer >= 0)
			xNorm = animator.GetCurrentAnimatorStateInfo(xLayer).normalizedTime;
		// Layer indices outside the animator's layers are skipped, so a wrong layer index does
		// nothing.
		if (animator.layerCount > yLayer && yLayer >= 0)
			yNorm = animator.GetCurrentAnimatorStateInfo(yLayer).normalizedTime;

		// Zero speed holds the animator on the frame that Play sets instead of letting it run on.
		animator.speed = 0;

		if (animator.layerCount > xLayer && xLayer >= 0)
		{
			if (animator.GetCurrentAnimatorClipInfo(xLayer)[0].clip.name == xAnimation)
				xNorm = animator.GetCurrentAnimatorStateInfo(xLayer).normalizedTime;

			// A drag across the full screen width covers a whole clip; e.g. width 1000, delta.x
			// -100 and sensitivity 1 add 0.1, so a negative delta.x moves time forward.
			xNorm += -delta.x * xSensitivity / Screen.width;
			xNorm = Mathf.Clamp01(xNorm);
			animator.Play(xHash, xLayer, xNorm);

			// When both axes drive the same clip on the same layer, the two normalized times are
			// kept in step.
			if (xAnimation == yAnimation && xLayer == yLayer)
			{
				yNorm = xNorm;
			}
		}

		if (animator.layerCount > yLayer && yLayer >= 0)
		{
			if (animator.GetCurrentAnimatorClipInfo(yLayer)[0].clip.name == yAnimation)
				yNorm = animator.GetCurrentAnimatorStateInfo(yLayer).normalizedTime;

			// The vertical delta is not negated; a drag across the full screen height covers a
			// whole clip.
			yNorm += delta.y * ySensitivity / Screen.height;
			yNorm = Mathf.Clamp01(yNorm);

			animator.Play(yHash, yLayer, yNorm);
			if (xAnimation == yAnimation && xLayer == yLayer)
			{
				xNorm = yNorm;
			}
		}

	}
}
