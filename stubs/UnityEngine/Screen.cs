// Stands in for UnityEngine.Screen: a 1024x768 landscape screen.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 here; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static float dpi { get { return 96f; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = -2;
	}
}
