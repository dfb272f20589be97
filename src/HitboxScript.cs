/*
 * Carries a public SelectableObject reference and defines no behaviour of its own.
 */
using UnityEngine;

public class HitboxScript : MonoBehaviour {
    public SelectableObject sel;
}
