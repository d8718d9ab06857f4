// Stand-in for the Unity Ads 2.x package (UnityEngine.Advertisements): supported, but no ad is ready unless a test says so, and a show fails.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool ready;

		public static bool isSupported { get { return true; } }

		// Only tests call this; nothing in the game or the start makes an ad ready.
		public static void ReadyForTests(bool ready)
		{
			Advertisement.ready = ready;
		}

		public static void Initialize(string gameId) { }

		public static bool IsReady(string placementId) { return ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
