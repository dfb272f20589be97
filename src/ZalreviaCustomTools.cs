/*
 * Holds a single static read-only flag, customStepObjectBehaviour, fixed at false.
 */
using UnityEngine;

public static class ZalreviaCustomTools {
	public static readonly bool customStepObjectBehaviour=false;

}
