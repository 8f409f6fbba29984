/*
 * Uses the same request flow as GPRankHandler, but returns the whole leaderboard object instead of
 * one rank. It returns null when not connected, on failure, or after the 5 second timeout. It
 * requests with a count of 5 rather than 1. It always passes rankType and rankWindowType back, so
 * a caller running several handlers can tell the replies apart.
 */
using UnityEngine;

using System;

public class GPRankListHandler : MonoBehaviour {
	public int rankType;
	public int rankWindowType;			// 0 : 오늘 1: 일주 2:전체
	public Action<int, int, GPLeaderBoard> rankRecieve;
	
	float startTime;
	float ttlTime = 5.0f;
	int ttlRepeat = 1;
	
	public void GetRank() {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {		// 이미 접속중
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			// The window number is turned into the span value 2 - rankWindowType.
			// ActionScoreRequestReceived must match that same expression, or the reply is ignored.
			GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), (GPBoardTimeSpan)(2 - rankWindowType), GPCollectionType.GLOBAL, 5);
			startTime = Time.time;
		}else {
			if(rankRecieve != null) {
				rankRecieve(rankType, rankWindowType, null);
			}

			KillThis();
		}
	}
	
	public void ActionScoreRequestReceived(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result) {
		if( leaderboardId == DCConst.GetLeaderID(rankType) && span == (GPBoardTimeSpan)(2 - rankWindowType) && collectType == GPCollectionType.GLOBAL) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if (result.isSuccess) {
				if(rankRecieve != null) {
					// After a successful load, the board is fetched again from the manager by id.
					// No check of the player's own score is made here.
					rankRecieve(rankType, rankWindowType, GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(rankType)));
				}
				KillThis();
			}else {
				if(rankRecieve != null) {
					rankRecieve(rankType, rankWindowType, null);
				}
				KillThis();
			}
		}
	}
	
	public static GPRankListHandler NewGPRankListHandler(int _rankType, int _rankWindowType, Action<int, int, GPLeaderBoard> _rankRecieve) {
		var rankHandler = new GameObject("rankHandle").AddComponent<GPRankListHandler>();
		
		rankHandler.rankType = _rankType;
		rankHandler.rankWindowType = _rankWindowType;
		rankHandler.rankRecieve = _rankRecieve;
		rankHandler.startTime = 0;
		
		return rankHandler;
	}
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	void KillThis() {
		Destroy(gameObject);
	}
	
	void Update() {
		if(startTime != 0 && Time.time > startTime + ttlTime) {
			startTime = 0;
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if(rankRecieve != null) {
				rankRecieve(rankType, rankWindowType, null);
			}
			KillThis();
		}
	}
}
