// Loading screen, the ad, Google Play sign-in, achievements, leaderboards, cloud save.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// The two storage permissions that the loading scene asks for. Tests add them to
	/// PermissionPlugin.granted to stand for the user allowing the request.
	/// </summary>
	static readonly PermissionPlugin.AndroidPermission[] storage = { PermissionPlugin.AndroidPermission.READ_EXTERNAL_STORAGE, PermissionPlugin.AndroidPermission.WRITE_EXTERNAL_STORAGE };

	/// <summary>
	/// Connects, then runs one Host.Step so the connection is finished before a test seeds
	/// leaderboards or achievements and expects a signed-in state.
	/// </summary>
	static void SignIn()
	{
		GooglePlayConnection.instance.connect();
		Host.Step();
	}

	// The loading scene's object with its inspector fields.
	static LoadScene NewLoadScene()
	{
		// Fills every inspector field LoadScene reads. tabs[0] is the start button and tabs[1] the
		// loading state, and the tests check which of the two is active.
		var load = new GameObject("loadScene").AddComponent<LoadScene>();
		load.sceneName = "main";
		load.gaugeObj = new GameObject("gauge");
		load.effect = new GameObject("effect");
		load.dialogue = PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
		load.interect = new GameObject("buttons").AddComponent<DCTab>();
		load.interect.tabs = new[] { new GameObject("start"), new GameObject("loading") };
		return load;
	}

	[Fact]
	public void LoadScene_AsksForStorage_SignsIn_AndLoadsWithTheGauge()
	{
		TestScene.Start();
		// On Android the scene checks storage first. Three steps bring up the dialogue with the
		// permissionCon message. Answering it and waiting past one second shows the start tab.
		Application.platform = RuntimePlatform.Android;
		LoadScene load = NewLoadScene();
		Host.Step(3);
		Assert.True(load.dialogue.gameObject.activeSelf);
		Assert.Equal(Localization.Get("permissionCon"), load.dialogue.msgText.text);
		load.dialogue.ButtonAct(0);
		Host.StepSeconds(1.1f);
		Assert.True(load.interect.tabs[0].activeSelf);

		// With permissions still missing, Start switches to the loading tab and turns the dialogue
		// into a request prompt. The grant is added only after the prompt is answered, and the
		// plugin's later steps see it.
		load.ButtonAct_Start();
		Assert.True(load.interect.tabs[1].activeSelf);
		Assert.Equal(Localization.Get("request"), load.dialogue.buttonTexts[0].text);
		load.dialogue.ButtonAct(0);
		PermissionPlugin.granted.UnionWith(storage);
		Host.Step(2);
		// Sign-in completes within the two steps, but the level is not loaded until a further 0.3
		// seconds pass. At that point the gauge stands at 0.6 of its width.
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Null(Application.loadedLevelName);
		Host.StepSeconds(0.3f);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal(0.6f, load.gaugeObj.transform.localScale.x, 3);
	}

	[Fact]
	public void LoadScene_RequestRefused_TurnsTheButtonBack_GrantedOffAndroid_LoadsWithoutSignIn()
	{
		// Here the request prompt is answered with nothing granted. After two steps the start tab
		// is back and no level is loaded.
		TestScene.Start();
		LoadScene load = NewLoadScene();
		Host.StepSeconds(1.1f);
		load.ButtonAct_Start();
		load.dialogue.ButtonAct(0);
		Host.Step(2);
		Assert.True(load.interect.tabs[0].activeSelf);
		Assert.Null(Application.loadedLevelName);

		// TestScene.Start is called again so the second half runs from a fresh scene, with the
		// permissions granted before LoadScene exists.
		TestScene.Start();
		PermissionPlugin.granted.UnionWith(storage);
		load = NewLoadScene();
		Host.StepSeconds(1.1f);
		// With storage already granted the dialogue never opens. Start loads "main" after 0.3
		// seconds while Play stays disconnected, so no sign-in happens on this path.
		Assert.False(load.dialogue.gameObject.activeSelf);
		load.ButtonAct_Start();
		Host.StepSeconds(0.3f);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
	}

	[Fact]
	public void SignIn_RetriesOnceAfterAFailure()
	{
		TestScene.Start();
		bool? login = null;
		// The first attempt fails and the callback stays unset. The retry on the next step sees
		// SUCCESS, so the callback gets true after exactly one retry.
		GooglePlayConnection.failCode = GP_ConnectionResultCode.NETWORK_ERROR;
		SocialManager.Instance.SignToSocialAction(r => login = r);
		Host.Step();
		Assert.Null(login);
		GooglePlayConnection.failCode = GP_ConnectionResultCode.SUCCESS;
		Host.Step();
		Assert.True(login);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
	}

	[Fact]
	public void SignIn_LicenceFailure_OffersTheStoreAfterTheRetry_NoAnswer_TimesOut()
	{
		TestScene.Start();
		bool? login = null;
		GooglePlayConnection.failCode = GP_ConnectionResultCode.LICENSE_CHECK_FAILED;
		SocialManager.Instance.SignToSocialAction(r => login = r);
		// The first licence failure shows nothing. Only after the retry also fails does the
		// callback get false and the "License failed" dialog appear, and YES opens the store URL.
		Host.Step();
		Assert.Null(AndroidDialog.last);
		Host.Step();
		Assert.False(login);
		Assert.Equal("License failed", AndroidDialog.last.title);
		AndroidDialog.last.Answer(AndroidDialogResult.YES);
		Assert.Equal(DCConst.androidShopURL, Application.openedURL);

		TestScene.Start();
		login = null;
		// With Play never answering, the callback is still unset at 6.9 seconds and false by 7.1
		// seconds. The GPLoginHandler is gone afterwards, so the timeout cleans up its own
		// handler.
		GooglePlayConnection.unreachable = true;
		SocialManager.Instance.SignToSocialAction(r => login = r);
		Host.StepSeconds(6.9f);
		Assert.Null(login);
		Host.StepSeconds(0.2f);
		Assert.False(login);
		Assert.Null(Object.FindObjectOfType<GPLoginHandler>());
	}

	/// <summary>
	/// Adds an achievement to Play's list under the id that DCAchievementManager maps the name to.
	/// It returns the entry so a test can check how Play's copy changed.
	/// </summary>
	static GPAchievement Seed(string name, GPAchievementState state, int steps, int total)
	{
		var a = new GPAchievement { id = DCAchievementManager.GetAchieveID(name), state = state, currentSteps = steps, totalSteps = total };
		GooglePlayManager.instance.Achievements.Add(a);
		return a;
	}

	[Fact]
	public void WonDuel_CompletesFirstWin_AndTheLoadBringsPlayStateBackAndRevealsTheChain()
	{
		DataClass data = TestScene.Start();
		SignIn();
		GPAchievement firstWin = Seed("first_win", GPAchievementState.STATE_REVEALED, 0, 1);
		GPAchievement orbit = Seed("orbit_analysis", GPAchievementState.STATE_REVEALED, 3, 5);
		GPAchievement hawk = Seed("hawk_eye", GPAchievementState.STATE_REVEALED, 4, 5);
		Seed("season_1", GPAchievementState.STATE_HIDDEN, 0, 1);
		GPAchievement season2 = Seed("season_2", GPAchievementState.STATE_HIDDEN, 0, 1);
		// Loading copies Play's state into the local achievements: first_win stays incomplete and
		// orbit_analysis takes step 3. Play's hidden season_2 is reported revealed afterwards.
		SocialManager.Instance.LoadAchievement();
		Host.Step();
		DCAchievementManager achievements = DCAchievementManager.Instance;
		Assert.False(achievements.GetAchieveEntityByName("first_win").isComplete);
		Assert.Equal(3, achievements.GetAchieveEntityByName("orbit_analysis").currentStep);
		Assert.Equal(GPAchievementState.STATE_REVEALED, season2.state);

		GameData g = data.gameData;
		// The season's last round counts for beating_rivalry only once it is won.
		TestScene.Select(DCGameMode.dual, 29);
		g.playerData.setScore = 2;
		// At a set score of 2 the shot judges 0, and beating_rivalry does not complete.
		Assert.Equal(0, data.JudgeShotResult());
		Assert.False(achievements.GetAchieveEntityByName("beating_rivalry").isComplete);
		// A 4 to 0 score with the target placed 20 plus the Range option away judges 1. That win
		// completes beating_rivalry and first_win locally and unlocks first_win on Play.
		g.playerData.setScore = 4;
		g.rivalData.setScore = 0;
		g.currentTarget.position = new Vector3(0, 0, 20 + g.GetFinalOptionAmt(ItemOptionType.Range));
		Assert.Equal(1, data.JudgeShotResult());
		Assert.True(achievements.GetAchieveEntityByName("beating_rivalry").isComplete);
		Assert.True(achievements.GetAchieveEntityByName("first_win").isComplete);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, firstWin.state);
		// Distance 20 counts a step for orbit_analysis (4 of 5) and the last step of hawk_eye.
		Assert.False(achievements.GetAchieveEntityByName("orbit_analysis").isComplete);
		Assert.Equal(4, orbit.currentSteps);
		Assert.Equal(GPAchievementState.STATE_REVEALED, orbit.state);
		Assert.True(achievements.GetAchieveEntityByName("hawk_eye").isComplete);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, hawk.state);
	}

	[Fact]
	public void AchievementLoad_SignedOut_ReportsFailure_AndKeepsLocalState()
	{
		// The game's achievements live as long as the process: take Play's state first.
		TestScene.Start();
		// First half: signed in, piles_of_cans is loaded as revealed and not complete.
		SignIn();
		Seed("piles_of_cans", GPAchievementState.STATE_REVEALED, 0, 1);
		SocialManager.Instance.LoadAchievement();
		Host.Step();

		// Second half: no SignIn, and Play's copy is now unlocked. The load reports false, and the
		// local entry keeps the incomplete state from before.
		TestScene.Start();
		Seed("piles_of_cans", GPAchievementState.STATE_UNLOCKED, 1, 1);
		bool? loaded = null;
		new GPLoadAchievement(r => loaded = r).AchievementLoad();
		Host.Step();
		Assert.False(loaded);
		Assert.False(DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans").isComplete);
	}

	[Fact]
	public void SubmittedScore_ComesBackWithItsRank_ZeroIsRefused()
	{
		TestScene.Start();
		SignIn();
		GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(0));
		board.others.AddRange(new long[] { 900, 50 });
		int rank = 0;
		// A zero score is refused at once with rank -1 and no Host.Step. Nothing is recorded as
		// the player's score on the board.
		GPSubmitScoreHandler.NewGPSubmitScoreHandler(0, (type, r) => rank = r).SubmitScore(0);
		Assert.Equal(-1, rank);
		Assert.Null(board.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL));

		// A score of 100 among 900 and 50 is rank 2, since only 900 is above it. The result is
		// still 2 even though board 1's rank reply arrives first, so the handler answers only for
		// its own board.
		GPSubmitScoreHandler.NewGPSubmitScoreHandler(0, (type, r) => rank = r).SubmitScore(100);
		// A rank reply for another board comes first on the shared event.
		GPRankHandler.NewGPRankHandler(1, 2, null).GetRank();
		Host.Step(2);
		Assert.Equal(2, rank);
	}

	[Fact]
	public void Rank_AllTimeWindow_ReportsThePlayersRank_SignedOut_ReportsMinusOne()
	{
		TestScene.Start();
		SignIn();
		GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(1));
		board.others.Add(900);
		// A score of 300 below the one other score of 900 gives rank 2 in window 2.
		GPSubmitScoreHandler.NewGPSubmitScoreHandler(1, null).SubmitScore(300);
		Host.Step(2);
		int rank = 0;
		GPRankHandler.NewGPRankHandler(1, 2, (type, window, r) => rank = r).GetRank();
		Host.Step();
		Assert.Equal(2, rank);

		TestScene.Start();
		// Signed out, the handler reports -1 at once, without waiting for a step.
		GPRankHandler.NewGPRankHandler(1, 2, (type, window, r) => rank = r).GetRank();
		Assert.Equal(-1, rank);
	}

	[Fact]
	public void ScoreLists_SubmitAndRank_PassTheBoard_ZeroOrSignedOut_PassNull()
	{
		TestScene.Start();
		SignIn();
		GPLeaderBoard board = GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(2));
		// got starts as the board, so a null afterwards proves the callback ran and passed null
		// for the zero score.
		GPLeaderBoard got = board;
		GPSubmitScoreListHandler.NewGPSubmitScoreHandler(2, (type, b) => got = b).SubmitScore(0);
		Assert.Null(got);
		GPSubmitScoreListHandler.NewGPSubmitScoreHandler(2, (type, b) => got = b).SubmitScore(40);
		Host.Step(2);
		Assert.Same(board, got);
		// The player's 40 is the board's only score, so their rank is 1.
		Assert.Equal(1, got.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).rank);

		got = null;
		GPRankListHandler.NewGPRankListHandler(2, 0, (type, window, b) => got = b).GetRank();
		Host.Step();
		Assert.Same(board, got);

		TestScene.Start();
		got = board;
		// Signed out, the rank list is null at once.
		GPRankListHandler.NewGPRankListHandler(2, 0, (type, window, b) => got = b).GetRank();
		Assert.Null(got);
	}

	[Fact]
	public void ResultSingle_ShowsTheRankOfTheSingleTotal()
	{
		DataClass data = TestScene.Start();
		SignIn();
		// The single total of 300 sits between 900 and 50, so rank 2 is expected.
		GooglePlayManager.instance.GetLeaderBoard(DCConst.GetLeaderID(0)).others.AddRange(new long[] { 900, 50 });
		GameData g = TestScene.Select(DCGameMode.single, 0);
		g.currentSingleRound.bestScore = 300;
		var rank = new GameObject("rankDisplay").AddComponent<RecordUIControl>();
		rank.rankText = rank.gameObject.AddComponent<Text>();
		// The popup finds the rank display through GameObjectProvider, so the display must be in
		// its object list.
		GameObjectProvider.Instance.objects = new[] { TestScene.UIAnchor, rank.gameObject };

		// The result popup; its parts only need to be there.
		var go = new GameObject("result");
		// Unity holds back Awake and OnEnable on an inactive object, so every field is set before
		// activation starts the popup.
		go.SetActive(false);
		var result = go.AddComponent<ResultSingle>();
		result.standardScore = result.bullsScore = result.levelBonus = result.newRecordMark = result.nextButton = new GameObject("part");
		result.roundNumText = result.scoreText = result.standardScoreText = go.AddComponent<Text>();
		result.levelUpMsg = go.AddComponent<DCTab>();
		go.SetActive(true);
		// "-" is shown until the rank reply arrives two steps later.
		Assert.Equal("-", rank.rankText.text);
		Host.Step(2);
		Assert.Equal("2", rank.rankText.text);
	}

	// The options screen's save/load menu, as the scene lists it for GameObjectProvider.
	static SaveLoad OpenSaveLoad()
	{
		// The menu starts inactive. The shortcut must find and activate it through
		// GameObjectProvider, and "option" is listed next to it.
		var menu = new GameObject("saveLoad").AddComponent<SaveLoad>();
		menu.gameObject.SetActive(false);
		GameObjectProvider.Instance.objects = new[] { TestScene.UIAnchor, menu.gameObject, new GameObject("option") };
		new GameObject("shortcut").AddComponent<SaveLoadShortcut>().ButtonActSaveLoad();
		Assert.True(menu.gameObject.activeSelf);
		return menu;
	}

	static void Save(SaveLoad menu)
	{
		menu.ButtonAct_Save();
		// Index 0 on the confirmation dialogue confirms the save.
		Object.FindObjectOfType<Dialogue>().ButtonAct(0);
	}

	static string Toast { get { return ToasterMessage.Instance.msgText.text; } }

	[Fact]
	public void CloudSave_SavesTheCurrentSave_AndLoadsItIntoDialogueLoad()
	{
		DataClass data = TestScene.Start();
		SignIn();
		data.userData.CoinNum = 1234;
		// Two steps finish the save: the saveComplete toast shows and the delay cover is removed.
		Save(OpenSaveLoad());
		Host.Step(2);
		Assert.Equal(Localization.Get("saveComplete"), Toast);
		Assert.Null(Object.FindObjectOfType<CoverForDelay>());

		// The local coins change to 5, so the 1234 shown by DialogueLoad must come from the cloud
		// save. Choosing load there writes 1234 back into userData.
		data.userData.CoinNum = 5;
		OpenSaveLoad().ButtonAct_Load();
		Host.Step();
		DialogueLoad loaded = Object.FindObjectOfType<DialogueLoad>();
		Assert.Equal(1234.ToString("N0"), loaded.coinText.text);
		loaded.ButtonAct_Load();
		Assert.Equal(1234, (int)data.userData.CoinNum);
	}

	[Fact]
	public void CloudSave_NoAnswerIn30Seconds_ReportsFailure()
	{
		TestScene.Start();
		SignIn();
		// With Play unreachable the cover stays up until just past 30 seconds. Then the saveFailed
		// toast shows and the cover goes away.
		GooglePlayConnection.unreachable = true;
		Save(OpenSaveLoad());
		Host.StepSeconds(29.9f);
		Assert.NotNull(Object.FindObjectOfType<CoverForDelay>());
		Host.StepSeconds(0.2f);
		Assert.Equal(Localization.Get("saveFailed"), Toast);
		Assert.Null(Object.FindObjectOfType<CoverForDelay>());
	}

	static GP_Snapshot Snapshot(int coins, long time)
	{
		// Builds a snapshot under the same "SaveData" title the game uses, holding a serialized
		// UserData and a chosen modification time.
		var snapshot = new GP_Snapshot { bytes = DCFileManager.ToByteArray(new UserData { CoinNum = coins }) };
		snapshot.meta.Title = "SaveData";
		snapshot.meta.LastModifiedTimestamp = time;
		return snapshot;
	}

	[Fact]
	public void CloudConflict_KeepsTheNewerSnapshot()
	{
		DataClass data = TestScene.Start();
		SignIn();
		data.userData.CoinNum = 10;
		Save(OpenSaveLoad());
		Host.Step(2);
		long saved = GooglePlaySavedGamesManager.snapshots["SaveData"].meta.LastModifiedTimestamp;

		// A conflicting snapshot 1000 older than the stored one leaves the stored one in place.
		// The one 1000 newer replaces it, so loading shows 30 coins.
		GooglePlaySavedGamesManager.RaiseConflict(Snapshot(20, saved - 1000));
		Assert.Equal(saved, GooglePlaySavedGamesManager.snapshots["SaveData"].meta.LastModifiedTimestamp);
		GooglePlaySavedGamesManager.RaiseConflict(Snapshot(30, saved + 1000));
		SA_Singleton<GooglePlaySavedGamesManager>.instance.LoadSpanshotByName("SaveData");
		Host.Step();
		Assert.Equal(30.ToString("N0"), Object.FindObjectOfType<DialogueLoad>().coinText.text);
	}

	[Fact]
	public void CloudLoad_NoSave_SaysSo_UnreadableSave_AsksForAnUpgrade()
	{
		TestScene.Start();
		SignIn();
		// With no snapshot, loading ends with the noSave toast and no cover left behind.
		SaveGameManager.Instance.LoadGame();
		Host.Step();
		Assert.Equal(Localization.Get("noSave"), Toast);
		Assert.Null(Object.FindObjectOfType<CoverForDelay>());

		// These bytes cannot be read as UserData, so loading shows the "SaveData Error" dialog,
		// and NO requests a quit.
		GooglePlaySavedGamesManager.snapshots["SaveData"] = new GP_Snapshot { bytes = new byte[] { 1, 2, 3 } };
		SaveGameManager.Instance.LoadGame();
		Host.Step();
		Assert.Equal("SaveData Error", AndroidDialog.last.title);
		AndroidDialog.last.Answer(AndroidDialogResult.NO);
		Assert.True(Application.quitRequested);
	}

	static ScoreBonusDlg NewScoreBonusDlg()
	{
		var go = new GameObject("scoreBonus");
		// Kept inactive while fields are assigned, so the dialog's start-up code sees them filled.
		go.SetActive(false);
		var dlg = go.AddComponent<ScoreBonusDlg>();
		dlg.costControl = go.AddComponent<DCCostControl>();
		dlg.costControl.amountText = go.AddComponent<Text>();
		dlg.adButton = go.AddComponent<Button>();
		go.SetActive(true);
		return dlg;
	}

	[Fact]
	public void ScoreBonusAd_Finished_StartsTheBonus()
	{
		DataClass data = TestScene.Start();
		ScoreBonusDlg dlg = NewScoreBonusDlg();
		Assert.True(dlg.adButton.interactable);
		// A finished ad starts the bonus within one step and sends BACK to the storyboard. The
		// scoreBonusStarted toast follows about 0.6 seconds later.
		dlg.ButtonAct_AD();
		Host.Step();
		Assert.True((bool)data.gameData.playerData.isBonusStarted);
		Assert.Equal("BACK", TestScene.Storyboard.sentEvents[TestScene.Storyboard.sentEvents.Count - 1]);
		Host.StepSeconds(0.6f);
		Assert.Equal(Localization.Get("scoreBonusStarted"), Toast);
	}

	[Fact]
	public void ScoreBonusAd_Failed_GivesNothing_AndLetsGoOfTheAd()
	{
		DataClass data = TestScene.Start();
		ScoreBonusDlg dlg = NewScoreBonusDlg();
		Advertisement.result = ShowResult.Failed;
		dlg.ButtonAct_AD();
		Host.Step();
		Advertisement.result = ShowResult.Finished;
		// A later finished ad shown straight through the helper still grants no bonus and sends no
		// BACK. After the failure the dialog no longer receives ad results.
		UnityAdsHelper.ShowAd("reward");
		Host.Step();
		Assert.False((bool)data.gameData.playerData.isBonusStarted);
		Assert.DoesNotContain("BACK", TestScene.Storyboard.sentEvents);
	}
}
