// Plain stand-in for Unity, written here: Light and RenderSettings (values kept, nothing lit).
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightType type { get; set; } = LightType.Point;

		internal override void CopyFrom(Component src)
		{
			Light l = (Light)src;
			intensity = l.intensity; color = l.color; range = l.range; spotAngle = l.spotAngle; type = l.type;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

		internal static void ResetState() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); }
	}
}
