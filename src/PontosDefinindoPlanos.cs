/*
 * Keeps a plane object centred on three points and turned so its forward axis follows their
 * triangle's normal, also before the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PontosDefinindoPlanos : MonoBehaviour {

	public GameObject plano;

	public Transform p1;
	public Transform p2;
	public Transform p3;
	
	void Start(){
		Update();
	}
	void Update (){
		plano.transform.position = (p1.position + p2.position + p3.position) / 3;
		Vector3 normalDaSuperficie = Vector3.Cross((p2.position-p1.position).normalized, (p3.position-p1.position).normalized);
		plano.transform.LookAt (plano.transform.position + normalDaSuperficie);
	}
}
