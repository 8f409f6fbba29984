/*
 * Connects to Google Play with one retry and a time limit, reports true or false through
 * loginRecieve, then destroys its own GameObject. NewGPLoginHandler creates the persistent object
 * and sets the callback. Login then either answers at once when already connected, or subscribes
 * and starts connect. Each failed result either re-subscribes for another attempt or ends, while
 * Update counts elapsed time and gives up after ttlTimeOut.
 */
using UnityEngine;

using System;

public class GPLoginHandler : MonoBehaviour {
	/// <summary>
	/// Counts attempts: the first failure takes 2 to 1 and retries, and the second takes it to 0
	/// and gives up.
	/// </summary>
	int ttlLogin = 2;
	float ttlTimeOut = 7.0f;

	public Action<bool> loginRecieve;

	float startTime;

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public void Login() {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {		// 이미 접속중
			if(loginRecieve != null) {
				loginRecieve(true);
			}
			Destroy(gameObject);
			return;
		}
		
		// Restarts the clock that Update advances by Time.deltaTime each frame. Retries don't
		// reset it, so the 7 seconds cover both attempts.
		startTime = 0;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.instance.connect();
	}
	
	void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if (result.IsSuccess) {
			if(loginRecieve != null) {
					loginRecieve(true);
			}
			Destroy(gameObject);
		}else {
			ttlLogin--;
			if(ttlLogin > 0) {					// 재 시도
				GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
				GooglePlayConnection.instance.connect();
			}else {							// 실패
				// Only a license-check failure on the last attempt shows the store download
				// dialog; the callback still gets false.
				if(result.code == GP_ConnectionResultCode.LICENSE_CHECK_FAILED) {		// 구글플레이스토어 다운안됨
					DlgDownloadGPS();
				}
				if(loginRecieve != null) {
					loginRecieve(false);
				}
				Destroy(gameObject);
			}		
		}
	}
	
	private void DlgDownloadGPS(){
		var dialog = AndroidDialog.Create("License failed", Localization.Get("LicenseFail"), "Download", "No, Thanks");
		dialog.ActionComplete +=	(AndroidDialogResult resultValue) => {
			switch(resultValue) {
			case AndroidDialogResult.YES:
				Application.OpenURL("market://details?id=com.lorrivel.crossbow3d");
				Debug.Log("Yes button pressed");
				break;
			case AndroidDialogResult.NO:
				Debug.Log("No button pressed");
				break;
			}
		};
	}
	
	public static GPLoginHandler NewGPLoginHandler(Action<bool> _loginRecieve) {
		var loginHandler = new GameObject("loginHandler").AddComponent<GPLoginHandler>();
		loginHandler.loginRecieve = _loginRecieve;
		
		DontDestroyOnLoad(loginHandler.gameObject);
		
		return loginHandler;
	}
	
	void Update() {
		if(startTime > ttlTimeOut) {
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
			if(loginRecieve != null) {
					loginRecieve(false);
			}
			Destroy(gameObject);
		}
		
		startTime += Time.deltaTime;
	}
}
