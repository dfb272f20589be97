/*
 * Holds static label pairs for polygon classes, each array giving the English name at index 0 and
 * the Portuguese name at index 1.
 */
using UnityEngine;

/// <summary>
/// A bunch of math concept names to show.
/// </summary>
public class MathConceptNames : MonoBehaviour
{
	public static string[] convex = { "Convex", "Convexo" };
	public static string[] estrela = { "Star", "Estrelado" };
	/// <summary>
	/// Accented letters in the second entries are HTML character entities such as &amp;atilde;, so
	/// plain-text output would show them literally.
	/// </summary>
	public static string[] nonConvex = { "Non Convex", "N&atilde;o Convexo" };

	public static string[] triangleEqui = { "Equilateral", "Equil&aacute;tero" };
	public static string[] triangleIso = { "Isosceles", "Is&oacute;sceles" };
	public static string[] triangleEsca = { "Scalene", "Escaleno" };
	public static string[] triangleRect = { "Rectangle", "Ret&acirc;ngulo" };
	public static string[] triangleAcu = { "Acutangle", "Acut&acirc;ngulo" };
	public static string[] triangleObtu = { "Obtusangle", "Obtus&acirc;ngulo" };

	/// <summary>
	/// These repeat triangle labels, but each field is its own array, so editing one leaves the
	/// others unchanged.
	/// </summary>
	public static string[] trapIso = { "Isosceles", "Is&oacute;sceles" };
	public static string[] trapEsca = { "Scalene", "Escaleno" };
	public static string[] trapRect = { "Rectangle", "Ret&acirc;ngulo" };

	public static string[] paraRect = { "Rectangle", "Ret&acirc;ngulo" };
	public static string[] paraLos = { "Losangle", "Losango" };
	public static string[] paraQua = { "Square", "Quadrado" };
	public static string[] paraPara = { "Paralelogram", "Paralelogramo" };
}
