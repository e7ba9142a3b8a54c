// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no advert is shown; Show reports the result a test set.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { NONE }

		public static DebugLevel debugLevel;
		static bool mInitialized;

		// What Show reports. No advert is watched here, so only a test that sets Finished earns a
		// reward; tests set it back themselves.
		public static ShowResult TestResult = ShowResult.Skipped;

		public static void Initialize(string gameId) { mInitialized = true; }

		public static bool isReady(string zoneId) { return mInitialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(TestResult);
		}
	}
}
