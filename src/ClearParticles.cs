/*
 * Clears this object's ParticleSystem, including child systems, on demand.
 */
using UnityEngine;

public class ClearParticles : MonoBehaviour {

	public void Clear()
	{

		gameObject.GetComponent<ParticleSystem>().Clear(true);

	}

}
