/*
 * When the target Mover stops playing, is disabled or its GameObject goes inactive, plays a second
 * Mover added in Start. Before playing, its start marker is moved to the object's current
 * position, while its end marker stays where the object was in Start; the run takes returnTime.
 */
using UnityEngine;

public class MoverReturner : MonoBehaviour {
	public Mover target = null;

	public float returnTime = 1.0f;

	/// <summary>
	/// gone starts true, so no return plays before the target has run once.
	/// </summary>
	private bool gone = true;

	private Mover finalMover;
	private Transform initPoint;

	void Start () {
		if(target == null){
			target = gameObject.GetComponent<Mover>();
			if(target == null){
				Destroy(this);
				return;
			}
		}

		GameObject gop1 = new GameObject(name + "_p1");
		GameObject gop2 = new GameObject(name + "_p2");
		gop1.transform.parent = gop2.transform.parent = transform.parent;
		gop1.transform.position = gop2.transform.position = transform.position;

		finalMover = gameObject.AddComponent<Mover>();
		finalMover.startPos = gop1.transform;
		finalMover.endPos = gop2.transform;
		finalMover.endTime = returnTime;

		initPoint = gop1.transform;

	}

	void Update () {
		if(!target.IsPlaying() || target.enabled == false || target.gameObject.activeInHierarchy == false){
			if(!gone){
				initPoint.position = transform.position;
				finalMover.Play();
				gone = true;
			}
		}else{
			if(gone)
				gone = false;
		}
	}
	
}
