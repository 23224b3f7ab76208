// Stand-in for Unity Ads (UnityEngine.Advertisements): a test-mode service that is ready once
// initialized and shows a rewarded video at once; it ends Finished unless a test sets nextResult.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported = true;
		public static bool isInitialized { get; private set; }
		public static bool testMode { get; private set; }
		public static string gameId { get; private set; }
		/// <summary>How the next video ends; only a test sets another result.</summary>
		public static ShowResult nextResult = ShowResult.Finished;
		/// <summary>Videos shown so far.</summary>
		public static int shown;

		public static void Initialize(string id, bool test)
		{
			gameId = id;
			testMode = test;
			isInitialized = true;
		}

		public static bool IsReady(string placement) => isInitialized;

		public static void Show(string placement, ShowOptions options)
		{
			shown++;
			var result = nextResult;
			nextResult = ShowResult.Finished;
			options?.resultCallback?.Invoke(result);
		}
	}
}
