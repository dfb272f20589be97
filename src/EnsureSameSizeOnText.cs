/*
 * Makes a group of best-fit UI texts share one size. Every other text's maximum is capped at the
 * smallest best-fit size found among the active texts. The texts are made transparent while layout
 * runs for two frames, then measured and given back their colors. Update reapplies the cap each
 * frame until OnDisable restores a maximum of 40.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnsureSameSizeOnText : MonoBehaviour {

	int originalMax = 40;
	/// <summary>
	/// Holds the index of the active text with the smallest best-fit size, which Update uses as the
	/// reference.
	/// </summary>
	int indexOfLargerText = -1;
	public UnityEngine.UI.Text[] texts;
	bool initiated = false;
	List<Color> initialColors;

	void OnEnable()
	{
		StartCoroutine (FindLargestText ());

		initialColors = new List<Color> ();
		for (int i = 0; i < texts.Length; i++) {
			initialColors.Add (texts [i].color);
			texts [i].color = Color.clear;
		}
	}

	IEnumerator FindLargestText()
	{
		// Waits two frames so the text generators have laid out before their best-fit sizes are
		// read.
		yield return null;
		yield return null;

		// Starting at 10000 lets the first active text win, and ties keep the earlier index. Sizes
		// 30, 24, 24 give index 1.
		int max = 10000;
		for (int i = 0; i < texts.Length; i++) {
			if (texts [i].cachedTextGenerator.fontSizeUsedForBestFit < max && texts [i].gameObject.activeInHierarchy) {
				indexOfLargerText = i;
				max = texts [i].cachedTextGenerator.fontSizeUsedForBestFit;
			}
		}
		yield return null;
		for (int i = 0; i < texts.Length; i++) {
			texts [i].color = initialColors[i];
		}
		initiated = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (initiated) {
			for (int i = 0; i < texts.Length; i++) {
				if (i != indexOfLargerText) {
					texts [i].resizeTextMaxSize =  texts[indexOfLargerText].cachedTextGenerator.fontSizeUsedForBestFit;
				}
			}
		}
	}

	void OnDisable()
	{
		for (int i = 0; i < texts.Length; i++) {
			texts [i].resizeTextMaxSize = originalMax;
		}
		initiated = false;
	}

}
