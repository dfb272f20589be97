/*
 * Holds a plain pair of float coordinates, X and Y, with no behaviour.
 */
using UnityEngine;

public class PointF {
    public float X;
    public float Y;
}
