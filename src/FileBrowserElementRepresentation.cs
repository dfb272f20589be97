/*
 * Recolors a set of images for the active or inactive state, giving each image the color at the
 * same index. If the chosen color array's length differs from the image array's, it logs the
 * element's name and changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileBrowserElementRepresentation : MonoBehaviour {

	public Image[] changableSpritesWhenActive;
	public Color[] activeColors, inactiveColors;

	public void SetActive() {
		if( activeColors.Length != changableSpritesWhenActive.Length){
			Debug.Log("Improper setup on File Browser Element " + gameObject.name);
			return;
		}

		for( int i = 0; i < changableSpritesWhenActive.Length; i++){
			changableSpritesWhenActive[i].color = activeColors[i];
		}
	}
	public void SetInactive() {
		if( inactiveColors.Length != changableSpritesWhenActive.Length){
			Debug.Log("Improper setup on File Browser Element " + gameObject.name);
			return;
		}
		
		for( int i = 0; i < changableSpritesWhenActive.Length; i++){
			changableSpritesWhenActive[i].color = inactiveColors[i];
		}
	}
}
