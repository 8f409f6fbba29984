/*
 * Fetches the local player's rank on one leaderboard and time window and returns it as (rankType,
 * rankWindowType, rank). The rank is -1 when not connected, on failure, when the player has no
 * score, or after 5 seconds. The handler listens to a shared score event, so it ignores replies
 * for other boards or spans and stays subscribed until its own arrives. Each answer is followed by
 * destroying the handler's GameObject.
 */
using UnityEngine;

using System;

public class GPRankHandler : MonoBehaviour {
	public int rankType;
	public int rankWindowType;			// 0 : 오늘 1: 일주 2:전체
	public Action<int, int, int> rankRecieve;
	
	float startTime;
	float ttlTime = 5.0f;
	int ttlRepeat = 1;

	public void GetRank() {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {		// 이미 접속중
			GooglePlayManager.ActionScoreRequestReceivedSpaned += ActionScoreRequestReceived;
			// The cast reverses the window number: 0 becomes span value 2, and 2 becomes 0.
			// Setting startTime next arms the timeout in Update.
			GooglePlayManager.instance.LoadPlayerCenteredScores(DCConst.GetLeaderID(rankType), (GPBoardTimeSpan)(2 - rankWindowType), GPCollectionType.GLOBAL, 1);
			startTime = Time.time;
		}else {
			if(rankRecieve != null) {
				rankRecieve(rankType, rankWindowType, -1);
			}
			
			KillThis();
		}
	}
	
	public void ActionScoreRequestReceived(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collectType, GooglePlayResult result) {
		if( leaderboardId == DCConst.GetLeaderID(rankType) && span == (GPBoardTimeSpan)(2 - rankWindowType) && collectType == GPCollectionType.GLOBAL) {
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if (result.isSuccess) {
				if(rankRecieve != null) {
					GPScore score = GooglePlayManager.instance.GetLeaderBoard(leaderboardId).GetCurrentPlayerScore(span, collectType);
					rankRecieve(rankType, rankWindowType, score == null ? -1 : score.rank);
				}
				KillThis();
			}else {
				if(rankRecieve != null) {
					rankRecieve(rankType, rankWindowType, -1);
				}
				KillThis();
			}
		}
	}
	
	public static GPRankHandler NewGPRankHandler(int _rankType, int _rankWindowType, Action<int, int, int> _rankRecieve) {
		var rankHandler = new GameObject("rankHandle").AddComponent<GPRankHandler>();
		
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
		// A startTime of 0 means no request is pending, so the timeout only runs after GetRank
		// arms it. Clearing it makes the callback fire once.
		if(startTime != 0 && Time.time > startTime + ttlTime) {
			startTime = 0;
			GooglePlayManager.ActionScoreRequestReceivedSpaned -= ActionScoreRequestReceived;
			
			if(rankRecieve != null) {
				rankRecieve(rankType, rankWindowType, -1);
			}
			KillThis();
		}
	}
}
