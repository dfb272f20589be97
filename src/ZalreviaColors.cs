/*
 * Four fixed opaque interface colours, with RGB parts in 0..1; being static readonly, each is
 * built once, when the class is first used.
 */
using UnityEngine;

/// <summary>
/// The app's interface colours.
/// </summary>
public static class ZalreviaColors
{
    public static readonly Color Blue = new Color(0f, 0.42f, 0.66f);
    public static readonly Color Orange = new Color(0.95f, 0.52f, 0.09f);
    public static readonly Color LightBlue = new Color(0.84f, 0.93f, 0.98f);
    public static readonly Color LightGrayedBlue = new Color(0.74f, 0.81f, 0.87f);
}
