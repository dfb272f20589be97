/*
 * Drives a scroll button for a ScrollRect along one axis: a tap eases the normalized position by
 * one step over tweenTime, and holding past minTimeTillHeld scrolls continuously each frame. Every
 * frame the CanvasGroup is hidden and made non-interactive when the position is at or beyond
 * inactiveBelow or inactiveAbove, or when the scroller is inactive or disabled. The press handlers
 * set the held flag and timer that both Update and Clicked read, so a long press does not also
 * fire a tap step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollIndicator : MonoBehaviour {
    public ScrollRect scroller;
    private GameObject scrollerGO;
    private RectTransform scrollerRect;

    public bool vertical = true;

    public float incrementMultiplier = 1;

    /// <summary>
    /// Step size as a fraction of the scrollable range, recomputed from the rects before each use.
    /// </summary>
    private float incrementPercentage = 0.1f;

    public float inactiveBelow = -1f;
    public float inactiveAbove = 1f;

    private bool held;
    private float minTimeTillHeld = 0.35f;
    private float heldTimer;

    /// <summary>
    /// Seconds left in the tap tween; a positive value means a tween is running.
    /// </summary>
    private float tween = -1;
    private float tweenTime = 0.8f;

    private float origNorm;
    private float destNorm = 1;

    public bool infiniteScroll = false;

    private CanvasGroup myGroup;

    /// <summary>
    /// A CanvasGroup is added if missing because visibility is driven through its alpha and
    /// interactable.
    /// </summary>
    void Start () {
        if(scroller == null) {
            Debug.Log("No scroller set in the indicator, disabling self.");
            enabled = false;
            return;
        }
        myGroup = gameObject.GetComponent<CanvasGroup>();
        if(myGroup == null) {
            myGroup = gameObject.AddComponent<CanvasGroup>();
        }
        scrollerGO = scroller.gameObject;
        scrollerRect = scroller.GetComponent<RectTransform>();
    }

    void Update() {
        if(vertical) {
            // With the defaults -1 and 1 the indicator shows for any position strictly between
            // them; e.g. inactiveAbove 0.99 hides it once y reaches 0.99.
            if(scroller.normalizedPosition.y <= inactiveBelow || scroller.normalizedPosition.y >= inactiveAbove || !(scrollerGO.activeInHierarchy && scroller.enabled)) {
                myGroup.interactable = false;
                myGroup.alpha = 0;
            }
            else {
                myGroup.interactable = true;
                myGroup.alpha = 1;
            }
        } else {
            if(scroller.normalizedPosition.x <= inactiveBelow || scroller.normalizedPosition.x >= inactiveAbove || !(scrollerGO.activeInHierarchy && scroller.enabled)) {
                myGroup.interactable = false;
                myGroup.alpha = 0;
            }
            else {
                myGroup.interactable = true;
                myGroup.alpha = 1;
            }
        }
        if(held) {
            heldTimer += Time.deltaTime;
            if(heldTimer > minTimeTillHeld) {
                if(vertical) {
                    // One step is incrementMultiplier viewports as a share of the overflow:
                    // viewport 200, content 1000 and multiplier 1 give 200/800 = 0.25, and holding
                    // moves that far per second. The step is always added, so the sign of
                    // incrementMultiplier sets the direction.
                    incrementPercentage = (incrementMultiplier * scrollerRect.rect.height) / (scroller.content.rect.height - scrollerRect.rect.height);
                    float newNorm = scroller.normalizedPosition.y + incrementPercentage * Time.deltaTime;
                    newNorm = Mathf.Clamp(newNorm, 0, 1);
                    scroller.normalizedPosition = new Vector2(scroller.normalizedPosition.x, newNorm);
                }
                else {
                    incrementPercentage = (incrementMultiplier * scrollerRect.rect.width) / (scroller.content.rect.width - scrollerRect.rect.width);
                    float newNorm = scroller.normalizedPosition.x + incrementPercentage * Time.deltaTime;
                    newNorm = Mathf.Clamp(newNorm, 0, 1);
                    scroller.normalizedPosition = new Vector2(newNorm, scroller.normalizedPosition.y);
                }
            }
        }

    }

    public void Clicked() {
        // A release after a hold longer than minTimeTillHeld leaves heldTimer high until the next
        // press, so the click that ends a hold is ignored.
        if(heldTimer > minTimeTillHeld) return;
        if(vertical) {
            incrementPercentage = (incrementMultiplier * scrollerRect.rect.height) / (scroller.content.rect.height - scrollerRect.rect.height);

            origNorm = scroller.normalizedPosition.y;
            // A tap while a tween runs extends the existing destination, so quick taps stack;
            // otherwise the step starts from the current position. Without infiniteScroll the
            // target is clamped to 0..1.
            if(tween > 0) destNorm += incrementPercentage;
            else destNorm = scroller.normalizedPosition.y + incrementPercentage;
            if(!infiniteScroll) destNorm = Mathf.Clamp(destNorm, 0, 1);
        }
        else {
            incrementPercentage = (incrementMultiplier * scrollerRect.rect.width)  / (scroller.content.rect.width  - scrollerRect.rect.width);

            origNorm = scroller.normalizedPosition.x;
            if(tween > 0) destNorm += incrementPercentage;
            else destNorm = scroller.normalizedPosition.x + incrementPercentage;
            if(!infiniteScroll) destNorm = Mathf.Clamp(destNorm, 0, 1);
        }
        tween = tweenTime;
        // Stopping by name before restarting keeps a single TweenScroll running, starting from the
        // freshly taken origNorm.
        StopCoroutine("TweenScroll");
        StartCoroutine("TweenScroll");
    }

    public void PressedDown() {
        held = true;
        heldTimer = 0;
    }
    public void PressedUp() {
        held = false;
    }

    /// <summary>
    /// Eases from origNorm to destNorm along a sine curve over tweenTime: t of 0, 0.5 and 1 maps to
    /// 0, 0.5 and 1, moving slowest at both ends.
    /// </summary>
    IEnumerator TweenScroll() {
        while(tween > 0) {
            yield return null;
            tween -= Time.deltaTime;
            if(tween <= 0 && !infiniteScroll) {
                if(vertical) scroller.normalizedPosition = new Vector2(scroller.normalizedPosition.x, destNorm);
                else scroller.normalizedPosition = new Vector2(destNorm, scroller.normalizedPosition.y);
            }
            float t = 1 - (tween/tweenTime);
            t = (Mathf.Sin(((180 * t) - 90) * Mathf.Deg2Rad) + 1) * 0.5f;
            float newNorm = origNorm + ((destNorm - origNorm) * t);
            // In infiniteScroll the position is nudged each frame by a constant share of the step,
            // so over tweenTime the nudges add up to destNorm − origNorm without overwriting other
            // movement.
            if(vertical) {
                if(!infiniteScroll) scroller.normalizedPosition = new Vector2(scroller.normalizedPosition.x, newNorm);
                else scroller.normalizedPosition += Vector2.up * (destNorm - origNorm) * Time.deltaTime / (tweenTime);
            }
            else {
                if(!infiniteScroll) scroller.normalizedPosition = new Vector2(newNorm, scroller.normalizedPosition.y);
                else scroller.normalizedPosition += Vector2.right * (destNorm - origNorm) * Time.deltaTime / (tweenTime);
            }
        }
    }
}
