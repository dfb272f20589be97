/*
 * Keeps this object at the midpoint of transformA and transformB every frame, using Lerp with t
 * 0.5.
 */
using UnityEngine;

public class Exp_MiddleFollow : MonoBehaviour
{
    public Transform transformA;
    public Transform transformB;
	// Update is called once per frame
	void Update () {
        Atualizar();
	}

    public void Atualizar()
    {
        transform.position = Vector3.Lerp(transformA.position, transformB.position,.5f);

    }
}
