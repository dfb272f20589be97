/*
 * Fades this Text's alpha between minAlpha and maxAlpha in 0.01 steps from a coroutine. FadeIn and
 * FadeOut stop any running fade first, so two fades never fight over the color.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextFadeToAlpha : MonoBehaviour
{
    [Range(0f, 1f)]
    public float maxAlpha = 1;
    [Range(0f, 1f)]
    public float minAlpha;

    private Text target;

    // Start is called before the first frame update
    void Start()
    {
        target = GetComponent<Text>();
    }

    public void FadeIn(){
        StopAllCoroutines();
        StartCoroutine(ToMax());
        
    }

	public void FadeOut(){
        StopAllCoroutines();
        StartCoroutine(ToMin());
        
    }

	public IEnumerator ToMax(){
		Color c = target.color;
		float a = minAlpha;
		// Each fade starts from the far end rather than the current alpha. With minAlpha 0 and
		// maxAlpha 1, ToMax runs 100 steps from 0 up to about 1.
		for (int i = (int)(minAlpha*100); i < maxAlpha * 100; i++)
        {
			a += 0.01f;
			target.color = new Color(c.r, c.g, c.b,a);
			yield return new WaitForSeconds(0.001f);
        }
        

	}

	public IEnumerator ToMin(){
		Color c = target.color;
		float a = maxAlpha;
		for (int i = (int)(maxAlpha*100); i > minAlpha * 100; i--)
        {
			a -= 0.01f;
			target.color = new Color(c.r, c.g, c.b,a);
			yield return new WaitForSeconds(0.001f);
        }
	}
}
