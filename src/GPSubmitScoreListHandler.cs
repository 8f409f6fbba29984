/*
 * Submits a score, then loads all-time global centered scores with a count of 5, and returns
 * (rankType, leaderboard) or null on any failure. The flow goes from SubmitScore to a direct
 * submit when connected, then to the submit event and the filtered score reply. It ends in
 * RankRecieve, which calls back and destroys the handler. Unlike GPSubmitScoreHandler it uses no
 * coroutine and waits on no queue, so several handlers can submit at once.
 */
using UnityEngine;

using System;

using CodeStage.AntiCheat.ObscuredTypes;

// 스코어를 구하며 기간별 랭크도 얻어서 돌려준다.
public class GPSubmitScoreListHandler : MonoBehaviour {
	public int rankType;
	public Action<int, GPLeaderBoard> rankRecieve;

	ObscuredLong scoreBackup;

	int ttlRank = 1;
	public static int submitQueue = 0;
	public void SubmitScore(long score) {
		// Scores of zero or below are not sent and return null at once.
		if(score <= 0) {
			RankRecieve(null);
			return;
		}

		scoreBackup = score;
		SubmitScoreTry();
	}

	private void SubmitScoreTry () {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
			GooglePlayManager.instance.SubmitScoreById(DCConst.GetLeaderID(rankType), scoreBackup);
		}else {
			RankRecieve(null);
		}
	}

	private void OnScoreSubmited (GP_LeaderboardResult result) {
		GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;

		GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
		GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 5);
	}

	private void ActionScoreRequestReceived(string leaderboradId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result) {
		if(leaderboradId == DCConst.GetLeaderID(rankType) && span == GPBoardTimeSpan.ALL_TIME && collectType == GPCollectionType.GLOBAL) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;

			if (result.isSuccess) {
				GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(rankType));
				GPScore score = board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
				// The board is returned only when it holds an all-time global entry for the
				// current player. Otherwise the caller gets null even though the load succeeded.
				if(score == null) {
					RankRecieve(null);
				}else {
					RankRecieve(board);
				}
			}else {
				ttlRank--;
				if(ttlRank > 0) {
					GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
					GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 5);
				}else {
					RankRecieve(null);
				}			
			}
		}
	}

	private void RankRecieve(GPLeaderBoard board) {
		if(rankRecieve != null) {
			// Exceptions from the callback are swallowed, so the GameObject is still destroyed.
			try {
				rankRecieve(rankType, board);
			}catch{}
		}
		KillThis();
	}

	public static GPSubmitScoreListHandler NewGPSubmitScoreHandler (int _rankType, Action<int, GPLeaderBoard> _rankRecieve) {
		var submitHandler = new GameObject("submitHandle").AddComponent<GPSubmitScoreListHandler>();
		
		submitHandler.rankType = _rankType;
		submitHandler.rankRecieve = _rankRecieve;
		
		return submitHandler;
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	void KillThis() {
		Destroy(gameObject);
	}
}
