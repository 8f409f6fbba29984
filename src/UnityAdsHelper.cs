using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows a rewarded ad; a finished ad raises OnADFinished, a skipped or failed one OnADFailed.
/// </summary>
public static class UnityAdsHelper {
	public static DCAction OnADFinished = new DCAction();
	public static DCAction OnADFailed = new DCAction();

	public static bool isReady(string id) {
		return Advertisement.IsReady(id);
	}

	public static void ShowAd(string id) {
		Advertisement.Show(id, new ShowOptions { resultCallback = HandleShowResult });
	}

	static void HandleShowResult(ShowResult result) {
		if(result == ShowResult.Finished) {
			OnADFinished.doAction();
		}else {
			OnADFailed.doAction();
		}
	}
}
