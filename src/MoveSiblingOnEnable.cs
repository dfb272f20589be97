/*
 * On each enable, moves this transform to sibling index position; a negative position or setAsLast
 * means last, and 0 means first.
 */
using UnityEngine;

public class MoveSiblingOnEnable : MonoBehaviour {

	public int position;
	public bool setAsLast;

	void OnEnable () {
		if(position < 0 || setAsLast) GetComponent<Transform>().SetAsLastSibling();
		else if(position == 0) GetComponent<Transform>().SetAsFirstSibling();
		else GetComponent<Transform>().SetSiblingIndex(position);
	}
}
