/*
 * Submits a score to a leaderboard, then loads the player's all-time global rank and returns
 * (rankType, rank), with -1 for any failure. SubmitScore stores the score and starts a coroutine
 * that waits for the shared submitQueue slot and then submits. On the submit event it loads
 * centered scores, and the reply handler filters for this board and ends through RankRecieve,
 * which calls back and destroys the handler. The slot is held from submission until that end, so
 * one handler's submit and rank lookup don't overlap another's.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

// 스코어를 구하며 기간별 랭크도 얻어서 돌려준다.
public class GPSubmitScoreHandler : MonoBehaviour {
	public int rankType;
	public Action<int, int> rankRecieve;
	
	ObscuredLong scoreBackup;

	int ttlRank = 1;
	/// <summary>
	/// Static and shared by every instance, so only one submission is in flight at a time. KillThis
	/// of the handler that took it releases it by setting it to 0.
	/// </summary>
	public static int submitQueue = 0;
	bool holdsQueue;
	public void SubmitScore(long score) {
		// Zero or negative scores are never sent; the caller gets -1 at once.
		if(score <= 0) {
			RankRecieve(-1);
			return;
		}

		scoreBackup = score;

		StartCoroutine(SubmitScoreTry());
	}

	IEnumerator SubmitScoreTry () {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			while(true) {
				// Polls every 0.1 seconds. When not connected the wait is skipped, and -1 is
				// returned without taking the slot.
				if(submitQueue == 0) {
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			submitQueue++;
			holdsQueue = true;

			GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
			GooglePlayManager.instance.SubmitScoreById(DCConst.GetLeaderID(rankType), scoreBackup);
		}else {
			RankRecieve(-1);
		}
	}

	private void OnScoreSubmited (GP_LeaderboardResult result) {
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;

		// The submit result is not inspected, so the rank lookup runs whether or not the
		// submission succeeded.
		GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
		GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
	}

	private void ActionScoreRequestReceived(string leaderboradId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result) {
		Debug.Log("ActionScoreRequestReceived:" + leaderboradId + "==" + DCConst.GetLeaderID(rankType) + ",   rankType:" + rankType);
		if(leaderboradId == DCConst.GetLeaderID(rankType) && span == GPBoardTimeSpan.ALL_TIME && collectType == GPCollectionType.GLOBAL) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;

			if (result.isSuccess) {
				GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(rankType));
				GPScore score = board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
				if(score == null) {
					RankRecieve(-1);
				}else {
					RankRecieve(score.rank);
				}
			}else {
				// ttlRank starts at 1, so the first failure takes it to 0, and -1 is reported
				// without another request.
				ttlRank--;
				if(ttlRank > 0) {
					GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
					GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 1);
				}else {
					RankRecieve(-1);
				}			
			}
		}
	}

	private void RankRecieve(int rank) {
		if(rankRecieve != null) {
			// Exceptions from the callback are swallowed, so KillThis always runs and a held queue
			// slot is released.
			try {
				rankRecieve(rankType, rank);
			}catch{}
		}
		KillThis();
	}

	public static GPSubmitScoreHandler NewGPSubmitScoreHandler (int _rankType, Action<int, int> _rankRecieve) {
		var submitHandler = new GameObject("submitHandle_" + _rankType).AddComponent<GPSubmitScoreHandler>();
		
		submitHandler.rankType = _rankType;
		submitHandler.rankRecieve = _rankRecieve;
		
		return submitHandler;
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	void KillThis() {
		if(holdsQueue) submitQueue = 0;
		Destroy(gameObject);
	}
}
