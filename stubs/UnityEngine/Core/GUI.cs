// Plain stand-in for Unity, written here: GUI (Label/Box record their text in PlayerLoop.GuiTexts) and Gizmos (no-ops).
namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text) { PlayerLoop.GuiTexts.Add(text); }
		public static void Box(Rect position, string text) { PlayerLoop.GuiTexts.Add(text); }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
