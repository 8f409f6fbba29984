// Stands in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and, once shown, reports on the
// next frame the result a test sets (Finished by default).
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		// Host-facing: how the next ads end.
		public static ShowResult result = ShowResult.Finished;

		static Advertisement() {
			Host.onReset += () => result = ShowResult.Finished;
		}

		public static bool IsReady(string placementId) {
			return true;
		}

		public static void Show(string placementId, ShowOptions options) {
			ShowResult r = result;
			Host.NextFrame(() => options.resultCallback(r));
		}
	}
}
