// Plain stand-in for Unity, written here: Screen (1280x720 unless the player loop sets another size).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		internal static int s_Width = 1280, s_Height = 720;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }

		// The display's modes, smallest first; the last is the largest.
		public static Resolution[] resolutions
		{
			get
			{
				int[] sizes = { 800, 600, 1024, 768, 1280, 720, 1366, 768, 1600, 900, 1920, 1080 };
				var r = new Resolution[sizes.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1], refreshRate = 60 };
				return r;
			}
		}

		// Sizes beyond the largest mode are clamped to it.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Resolution max = resolutions[resolutions.Length - 1];
			s_Width = System.Math.Min(width, max.width);
			s_Height = System.Math.Min(height, max.height);
			fullScreen = fullscreen;
		}

		internal static void ResetState() { s_Width = 1280; s_Height = 720; fullScreen = false; }
	}
}
