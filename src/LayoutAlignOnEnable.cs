/*
 * Scrolls this object's ScrollRect to the top, at vertical normalized position 1, on Start and on
 * each enable. The value is written now and again on each of the next two frames, so it holds
 * through layout updates in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LayoutAlignOnEnable : MonoBehaviour
{
    private ScrollRect layout;

    private void Start()
    {
        ContentAllign();
    }

    private void OnEnable()
    {
        ContentAllign();
    }

    public void ContentAllign()
    {
        if(layout == null)
        {
            layout = GetComponent<ScrollRect>();
        }
        StartCoroutine(Setnormalized(1));
    }

    public IEnumerator Setnormalized(float value)
    {
        layout.verticalNormalizedPosition = value;
        yield return null;
        layout.verticalNormalizedPosition = value;
        yield return null;
        layout.verticalNormalizedPosition = value;
    }
}
