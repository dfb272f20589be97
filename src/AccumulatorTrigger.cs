using UnityEngine;
/// <summary>
/// DEPRECATED V1.0 USE SelectableObject instead
/// </summary>
public class AccumulatorTrigger : MonoBehaviour {
	public Accumulator ac;
	public float amount=1f;
	private void Holding(){
		// Multiplying by deltaTime makes the added speed depend on how long the object is held,
		// not on the frame rate.
		ac.AddSpeed(amount*Time.deltaTime);
		ac.BlockCamera ();
	}
}
