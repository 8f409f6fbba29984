// Stands in for the Google Play plugin (sign-in, achievements, leaderboards, saved games, Android dialogs):
// a sign-in service and game server kept in memory that answer on the next frame. The host seeds
// GooglePlayManager.instance.Achievements (as the Play Console holds them), may set a connection failure
// (GooglePlayConnection.failCode) or silence the server (GooglePlayConnection.unreachable), raises saved-game
// conflicts (GooglePlaySavedGamesManager.RaiseConflict) and answers dialogs (AndroidDialog.last.Answer).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS, NETWORK_ERROR, LICENSE_CHECK_FAILED }

public class GooglePlayConnectionResult {
	public GP_ConnectionResultCode code;
	public bool IsSuccess { get { return code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection {
	public static GooglePlayConnection instance = new GooglePlayConnection();
	public static GPConnectionState state;
	// Host-facing: the code the next connections fail with (SUCCESS: they succeed).
	public static GP_ConnectionResultCode failCode;
	// Host-facing: while set, the service and server never answer (time-outs).
	public static bool unreachable;
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

	static GooglePlayConnection() {
		Reset();
		Host.onReset += Reset;
	}

	static void Reset() {
		state = GPConnectionState.STATE_DISCONNECTED;
		failCode = GP_ConnectionResultCode.SUCCESS;
		unreachable = false;
		ActionConnectionResultReceived = null;
	}

	internal static bool connected { get { return state == GPConnectionState.STATE_CONNECTED; } }

	// Runs the answer on the next frame, unless the server is unreachable.
	internal static void Answer(Action answer) {
		if (!unreachable) Host.NextFrame(answer);
	}

	public void connect() {
		state = GPConnectionState.STATE_CONNECTING;
		Answer(() => {
			var result = new GooglePlayConnectionResult { code = failCode };
			state = result.IsSuccess ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED;
			if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(result);
		});
	}
}

public class GooglePlayResult {
	public bool isSuccess;
}

public class GP_LeaderboardResult : GooglePlayResult { }

public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GPAchievement {
	public string id;
	public int currentSteps;
	public int totalSteps;
	public GPAchievementState state;
}

// Ordered so that the game's (GPBoardTimeSpan)(2 - window) maps window 0/1/2 (today/week/all) to TODAY/WEEK/ALL_TIME.
public enum GPBoardTimeSpan { ALL_TIME, WEEK, TODAY }

public enum GPCollectionType { GLOBAL, FRIENDS }

public class GPScore {
	public int rank;
}

public class GPLeaderBoard {
	// Host-facing: other players' scores on the board.
	public List<long> others = new List<long>();
	internal long playerBest;

	// The player's best and its rank among the others (the same for every span); null without a score.
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) {
		if (playerBest <= 0) return null;
		return new GPScore { rank = 1 + others.FindAll(s => s > playerBest).Count };
	}
}

public class GooglePlayManager {
	public static GooglePlayManager instance;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<string, GPBoardTimeSpan, GPCollectionType, GooglePlayResult> ActionScoreRequestReceivedSpaned;

	public List<GPAchievement> Achievements = new List<GPAchievement>();
	Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

	static GooglePlayManager() {
		Reset();
		Host.onReset += Reset;
	}

	static void Reset() {
		instance = new GooglePlayManager();
		ActionAchievementsLoaded = null;
		ActionScoreSubmited = null;
		ActionScoreRequestReceivedSpaned = null;
	}

	// The server's entry, reached only when signed in.
	GPAchievement Find(string id) {
		return GooglePlayConnection.connected ? Achievements.Find(a => a.id == id) : null;
	}

	public void LoadAchievements() {
		bool ok = GooglePlayConnection.connected;
		GooglePlayConnection.Answer(() => {
			if (ActionAchievementsLoaded != null) ActionAchievementsLoaded(new GooglePlayResult { isSuccess = ok });
		});
	}

	public void RevealAchievementById(string id) {
		var a = Find(id);
		if (a != null && a.state == GPAchievementState.STATE_HIDDEN) a.state = GPAchievementState.STATE_REVEALED;
	}

	public void IncrementAchievementById(string id, int steps) {
		var a = Find(id);
		if (a == null || a.state == GPAchievementState.STATE_UNLOCKED) return;
		a.currentSteps = Math.Min(a.currentSteps + steps, a.totalSteps);
		a.state = a.currentSteps >= a.totalSteps ? GPAchievementState.STATE_UNLOCKED : GPAchievementState.STATE_REVEALED;
	}

	public void UnlockAchievementById(string id) {
		var a = Find(id);
		if (a == null) return;
		a.currentSteps = a.totalSteps;
		a.state = GPAchievementState.STATE_UNLOCKED;
	}

	public GPLeaderBoard GetLeaderBoard(string id) {
		GPLeaderBoard board;
		if (!boards.TryGetValue(id, out board)) boards[id] = board = new GPLeaderBoard();
		return board;
	}

	public void SubmitScoreById(string id, long score) {
		bool ok = GooglePlayConnection.connected;
		if (ok) {
			var board = GetLeaderBoard(id);
			board.playerBest = Math.Max(board.playerBest, score);
		}
		GooglePlayConnection.Answer(() => {
			if (ActionScoreSubmited != null) ActionScoreSubmited(new GP_LeaderboardResult { isSuccess = ok });
		});
	}

	public void LoadPlayerCenteredScores(string id, GPBoardTimeSpan span, GPCollectionType collection, int maxResults) {
		bool ok = GooglePlayConnection.connected;
		GooglePlayConnection.Answer(() => {
			if (ActionScoreRequestReceivedSpaned != null) ActionScoreRequestReceivedSpaned(id, span, collection, new GooglePlayResult { isSuccess = ok });
		});
	}
}

public class SA_Singleton<T> where T : new() {
	static T _instance;
	public static T instance {
		get {
			if (_instance == null) _instance = new T();
			return _instance;
		}
	}
}

public class GP_SnapshotMeta {
	public string Title;
	public string CoverImageUrl;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot {
	public byte[] bytes;
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();
}

public class GP_SpanshotLoadResult : GooglePlayResult {
	public GP_Snapshot Snapshot;
}

public class GP_SnapshotConflict {
	public GP_Snapshot Snapshot;
	public GP_Snapshot ConflictingSnapshot;

	// Keeps the chosen snapshot on the server.
	public void Resolve(GP_Snapshot snapshot) {
		GooglePlaySavedGamesManager.snapshots[snapshot.meta.Title] = snapshot;
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	public static event Action<GP_SnapshotConflict> ActionConflict;
	// What the server holds, by snapshot name.
	public static Dictionary<string, GP_Snapshot> snapshots = new Dictionary<string, GP_Snapshot>();

	static GooglePlaySavedGamesManager() {
		Host.onReset += () => {
			snapshots.Clear();
			ActionGameSaveResult = null;
			ActionGameSaveLoaded = null;
			ActionConflict = null;
		};
	}

	/// <summary>
	/// The description, cover image and played time are ignored here, and the cover address is
	/// built from the name alone; Google Play saved games keep the description, the played time and
	/// the cover image in the snapshot's metadata.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime) {
		bool ok = GooglePlayConnection.connected;
		GP_Snapshot snapshot = null;
		if (ok) {
			snapshot = new GP_Snapshot { bytes = data };
			snapshot.meta.Title = name;
			snapshot.meta.CoverImageUrl = "content://snapshots/" + name + ".png";
			snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			snapshots[name] = snapshot;
		}
		GooglePlayConnection.Answer(() => {
			if (ActionGameSaveResult != null) ActionGameSaveResult(new GP_SpanshotLoadResult { isSuccess = ok, Snapshot = snapshot });
		});
	}

	public void LoadSpanshotByName(string name) {
		GP_Snapshot snapshot = null;
		bool ok = GooglePlayConnection.connected && snapshots.TryGetValue(name, out snapshot);
		GooglePlayConnection.Answer(() => {
			if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(new GP_SpanshotLoadResult { isSuccess = ok, Snapshot = snapshot });
		});
	}

	// Host-facing: another device's copy of a stored snapshot meets the server's one.
	public static void RaiseConflict(GP_Snapshot other) {
		var conflict = new GP_SnapshotConflict { Snapshot = snapshots[other.meta.Title], ConflictingSnapshot = other };
		if (ActionConflict != null) ActionConflict(conflict);
	}
}

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog {
	// Host-facing: the dialog shown last.
	public static AndroidDialog last;
	public string title;
	public string message;
	public event Action<AndroidDialogResult> ActionComplete;

	static AndroidDialog() {
		Host.onReset += () => last = null;
	}

	public static AndroidDialog Create(string title, string message) {
		return Create(title, message, "Yes", "No");
	}

	/// <summary>
	/// The yes and no labels are ignored and nothing is shown; the plugin opens a native Android
	/// dialog whose buttons carry these labels.
	/// </summary>
	public static AndroidDialog Create(string title, string message, string yes, string no) {
		last = new AndroidDialog { title = title, message = message };
		return last;
	}

	// Host-facing: the player's answer.
	public void Answer(AndroidDialogResult result) {
		if (ActionComplete != null) ActionComplete(result);
	}
}
