// The save, and the round rules of DataClass/GameData on the shipped data.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a scene through TestScene.Start, on a fresh save or on a directory built by
/// WriteSave and Rewrite. It then drives DataClass and GameData with the calls that play makes, and
/// checks the records, the scores and the file written back.
/// </summary>
public class DataRulesTests
{
	/// <summary>
	/// Gives a new name on each call, built from a GUID in N form (32 hex digits, no dashes), so no
	/// two calls share a save. The directory is only named here; WriteSave and the copy test create
	/// it.
	/// </summary>
	static string NewDir()
	{
		return Path.Combine(Path.GetTempPath(), "archery-test-" + System.Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// Every save these tests read or write sits at dir/data/userData.bytes. The first test also
	/// copies the game's own save from the same place under Application.persistentDataPath.
	/// </summary>
	static string SaveFile(string dir)
	{
		return Path.Combine(dir, "data", "userData.bytes");
	}

	// A save file as an earlier run left it: coins and a best score in single season 0.
	static string WriteSave(int coins, int best, int version = 2)
	{
		string dir = NewDir();
		// Fills the static list first, because list[0] is read from it two lines below.
		SingleSeasonOrigianlData.MakeList();
		// A version of 2 is the highest one that starts without the Version Error dialog, as
		// SaveAboveVersion2RaisesVersionDialog shows; that test passes 3 or 1 to get the other
		// paths.
		var u = new UserData { CoinNum = coins, version = version };
		// Only single season 0 is added to the record. DataInitBackfillsMissingSeasons depends on
		// the file holding just this one season.
		u.recordData.singleSeasonInfo.Add(new SingleSeasonData(SingleSeasonOrigianlData.list[0]));
		u.recordData.singleSeasonInfo[0].roundInfo[0].bestScore = best;
		// Creating the data folder also creates dir itself, which NewDir only named.
		Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(dir)));
		File.WriteAllBytes(SaveFile(dir), DCFileManager.ToByteArray(u));
		return dir;
	}

	/// <summary>
	/// Loads the save in dir, lets change edit the object, and writes it back in place. It returns
	/// dir, so calls nest as in Rewrite(WriteSave(...), ...).
	/// </summary>
	static string Rewrite(string dir, System.Action<UserData> change)
	{
		var u = DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(SaveFile(dir)));
		change(u);
		File.WriteAllBytes(SaveFile(dir), DCFileManager.ToByteArray(u));
		return dir;
	}

	// A hit as ArrowMove announces it.
	static void Hit(GameData g, float dist, int score)
	{
		// Both fields are set before doAction, so whatever handles the event reads this hit's
		// distance and score, not the previous hit's.
		g.currenHitDistance = dist;
		g.currentHitScore = score;
		g.OnArrowHitTarget.doAction();
	}

	/// <summary>
	/// ShotArrow runs before the hit lands, in the same order as play. SingleJudgeCodes relies on
	/// it counting the arrow and the shot before the result is judged.
	/// </summary>
	static void Shot(DataClass dc, float dist, int score)
	{
		dc.ShotArrow();
		Hit(dc.gameData, dist, score);
	}

	static DataClass StartSingle(int round)
	{
		DataClass dc = TestScene.Start();
		TestScene.Select(DCGameMode.single, round);
		return dc;
	}

	/// <summary>
	/// With no save, Start is expected to build version 2 data: two seasons in each mode, only the
	/// first season and its first round open, the first item of each type equipped, and a Range of
	/// 30. The edits below are saved with SaveUserData and must come back when a second start reads
	/// that file.
	/// </summary>
	[Fact]
	public void FirstStartMakesSaveThatNextStartReadsBack()
	{
		DataClass dc = TestScene.Start();
		UserData u = dc.userData;
		GameRecordData r = u.recordData;
		Assert.Equal(2, u.version);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { r.singleSeasonInfo.Count, r.dualSeasonInfo.Count, r.huntingSeasonInfo.Count });
		Assert.True(r.singleSeasonInfo[0].isUnlock && r.singleSeasonInfo[0].roundInfo[0].isUnlock);
		// Dual rounds name their flag isUnlocked; single and hunting rounds name it isUnlock.
		Assert.True(r.dualSeasonInfo[0].isUnlock && r.dualSeasonInfo[0].roundInfo[0].isUnlocked);
		Assert.True(r.huntingSeasonInfo[0].isUnlock && r.huntingSeasonInfo[0].roundInfo[0].isUnlock);
		Assert.False(r.singleSeasonInfo[0].roundInfo[1].isUnlock || r.singleSeasonInfo[1].isUnlock || r.dualSeasonInfo[1].isUnlock || r.huntingSeasonInfo[1].isUnlock);
		// The ids are expected in the order Enum.GetValues returns ItemType, which is sorted by
		// value: bow, arrow and so on up to the glove.
		Assert.Equal(new[] { "bw01", "aw01", "bs01", "qv01", "gl01", "ch01" },
			System.Array.ConvertAll((ItemType[])System.Enum.GetValues(typeof(ItemType)), t => u.GetEquippedItem(t).id));
		Assert.Equal(30, dc.gameData.GetFinalOptionAmt(ItemOptionType.Range));

		u.CoinNum = 321;
		r.singleSeasonInfo[0].roundInfo[0].bestScore = 77;
		r.singleSeasonInfo[0].roundInfo[1].isUnlock = true;
		r.dualSeasonInfo[0].roundInfo[0].currentLevel = 3;
		r.huntingSeasonInfo[1].isUnlock = true;
		dc.SaveUserData();

		// The saved file is copied into a new directory and the second start is pointed there.
		// What it reads is then only what SaveUserData wrote.
		string next = NewDir();
		Directory.CreateDirectory(Path.Combine(next, "data"));
		File.Copy(SaveFile(Application.persistentDataPath), SaveFile(next));
		r = TestScene.Start(next).userData.recordData;
		// This reads through DataClass.Instance, which after the second Start must be the newly
		// started object.
		Assert.Equal(321, DataClass.Instance.userData.CoinNum);
		// Single round 0 is the only round given a score, so the total over all single seasons is
		// its 77.
		Assert.Equal(77, r.GetSingleAllSasonScore());
		Assert.True(r.singleSeasonInfo[0].roundInfo[1].isUnlock);
		Assert.Equal(3, r.dualSeasonInfo[0].roundInfo[0].currentLevel);
		Assert.True(r.huntingSeasonInfo[1].isUnlock);
	}

	/// <summary>
	/// The save that is started holds 30 coins and the internal one holds 50. Coins always add up
	/// to 80, while the record with the higher total score wins. Either way the kept best is 90.
	/// </summary>
	[Theory]
	[InlineData(10, 90, 90)]   // the internal save has more points: its body, summed coins
	[InlineData(90, 10, 90)]   // the loaded save has more points: kept, summed coins
	public void ExternalSaveMergesCoins(int externalBest, int internalBest, int keptBest)
	{
		string external = WriteSave(30, externalBest);
		string inner = WriteSave(50, internalBest);
		DataClass dc = TestScene.Start(external);
		// internalPath is static, so it is set only across the disable and enable cycle, which the
		// test relies on to run the load again. It is put back to null right after so no later
		// test sees this inner save.
		DCFileManager.internalPath = inner;
		dc.enabled = false;
		dc.enabled = true;
		DCFileManager.internalPath = null;

		Assert.Equal(80, dc.userData.CoinNum);
		// Each save has one scored round, so the total over all seasons is just the best of the
		// record that was kept.
		Assert.Equal(keptBest, dc.userData.recordData.GetTotalAllSasonScore());
		// The internal file is reset, so its coins are not added again.
		Assert.Equal(0, DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(SaveFile(inner))).CoinNum);
	}

	/// <summary>
	/// A save above version 2 keeps its version and raises the Version Error dialog. YES must open
	/// the shop URL and NO must request a quit. A version 1 save is then expected to load with no
	/// dialog and be raised to version 2.
	/// </summary>
	[Fact]
	public void SaveAboveVersion2RaisesVersionDialog()
	{
		TestScene.Start(WriteSave(0, 0, 3));
		Assert.Equal("Version Error", AndroidDialog.last.title);
		Assert.Equal(3, DataClass.Instance.userData.version);
		// Both answers go to the same dialog, so each branch of its handler is checked in turn.
		AndroidDialog.last.Answer(AndroidDialogResult.YES);
		Assert.Equal(DCConst.androidShopURL, Application.openedURL);
		AndroidDialog.last.Answer(AndroidDialogResult.NO);
		Assert.True(Application.quitRequested);

		// An older save lacking later fields is brought up to date.
		UserData u = TestScene.Start(Rewrite(WriteSave(0, 0, 1), old => { old.friendGameData = null; old.attRewardGetTable = null; })).userData;
		// The test expects this second start to leave no dialog.
		Assert.Null(AndroidDialog.last);
		Assert.Equal(2, u.version);
		Assert.NotNull(u.friendGameData);
		// True only if the reward table that was set to null in the file has been filled again on
		// load.
		Assert.True(DataClass.Instance.IsAttRewardExist());
	}

	/// <summary>
	/// The only single season in the file has its last round, index 29 of 30, open and scored 12.
	/// Starting on it must add the missing seasons. Single season 1 must open with its first round,
	/// and dual gets season 0 open and season 1 shut.
	/// </summary>
	[Fact]
	public void DataInitBackfillsMissingSeasons()
	{
		// A save from a build with one single season whose last round is played, and none of the others.
		string dir = Rewrite(WriteSave(0, 0), u =>
		{
			var last = u.recordData.singleSeasonInfo[0].roundInfo[29];
			last.isUnlock = true;
			last.bestScore = 12;
		});

		GameRecordData r = TestScene.Start(dir).userData.recordData;
		// Round 29's 12 is the only score in season 0, so the season sum is 12.
		Assert.Equal(12, r.GetSingleSasonScore(0));
		Assert.True(r.singleSeasonInfo[1].isUnlock && r.singleSeasonInfo[1].roundInfo[0].isUnlock);
		Assert.True(r.dualSeasonInfo[0].isUnlock && !r.dualSeasonInfo[1].isUnlock);
	}

	/// <summary>
	/// Follows one single round from equipping to saving. A bought aw02 is spent by ResetRoundData,
	/// giving 6 arrows. Five 10s win and clear all three missions, and EndRound saves the best
	/// score. The next round then opens, a level-up resets the missions, and NextSingleRound moves
	/// on to round 1.
	/// </summary>
	[Fact]
	public void SingleRoundPlaysToClearSaveUnlockAndLevelUp()
	{
		DataClass dc = StartSingle(0);
		GameData g = dc.gameData;
		UserData u = dc.userData;
		u.purchasedItem.Add("aw02");
		u.EquipItem("aw02");
		dc.UpdateFinalOption();
		// ResetRoundData is where the arrow item is expected to be spent: the count becomes 5 + 1,
		// the slot goes back to aw01, and aw02 leaves purchasedItem.
		dc.ResetRoundData();
		dc.ResetShotEnvData();
		Assert.Equal(5 + 1, g.PlayerRemainArrow);
		Assert.Equal("aw01", u.GetEquippedItem(ItemType.arrow).id);
		Assert.DoesNotContain("aw02", u.purchasedItem);
		// The wind after ResetShotEnvData is expected to be the first entry of season 0's wind
		// list.
		Assert.Equal(SingleSeasonOrigianlData.list[0].wind[0], (float)g.currentWindStrength);

		// Four 10s leave JudgeShotResult at 0, still undecided. The fifth 10 makes it Win.
		for (int i = 0; i < 4; i++) Shot(dc, 0.01f, 10);
		Assert.Equal(0, dc.JudgeShotResult());
		Shot(dc, 0.01f, 10);
		Assert.Equal((int)RoundResultType.Win, dc.JudgeShotResult());
		// Five 10s meet all three of season 0's missions: one 10, three shots of 8 or more, and
		// five shots of 6 or more.
		Assert.Equal(3, g.currentSingleRound.GetClearMissionCount());

		dc.EndRound(true);
		Assert.Equal(1, g.currentSingleRound.clearCount);
		// The expected 100 must also be what the file holds on disk, so EndRound(true) is what
		// writes the save.
		Assert.Equal((50 + 5 * 10) * 1, g.currentSingleRound.bestScore);
		var saved = DCFileManager.ByteArrayToObject<UserData>(File.ReadAllBytes(SaveFile(Application.persistentDataPath)));
		Assert.Equal(100, saved.recordData.singleSeasonInfo[0].roundInfo[0].bestScore);

		// A cleared round opens the next one. Level 1 then starts with no mission cleared, so the
		// missions count again at each level.
		Assert.True(g.TryUnlockNextRound());
		Assert.True(dc.TryRoundLevelUp());
		Assert.Equal(1, g.currentSingleRound.currentLevel);
		Assert.Equal(0, g.currentSingleRound.GetClearMissionCount());
		dc.ResetRoundData();
		dc.EndRound(false);                         // a lost replay keeps the best score
		Assert.Equal(100, g.currentSingleRound.bestScore);
		// NextSingleRound must move to round 1 of the same season, which is now open.
		dc.NextSingleRound();
		Assert.Same(g.currentSingleSeason.roundInfo[1], g.currentSingleRound);
		Assert.True(g.currentSingleRound.isUnlock);
	}

	/// <summary>
	/// Round 4 of season 0 plays as a can round, with no wind. Each Hit with score 0 counts one
	/// can. With 10 cans a coin, 12 cans give 1 coin, the best score becomes 12, and the fresh
	/// save's 0 coins become 1 after EndRound.
	/// </summary>
	[Fact]
	public void BonusRoundCountsCansForCoinsAndBestScore()
	{
		DataClass dc = StartSingle(4);
		GameData g = dc.gameData;
		dc.ResetRoundData();
		dc.ResetShotEnvData();
		Assert.Equal(0f, (float)g.currentWindStrength);
		for (int i = 0; i < 12; i++) Hit(g, 1f, 0);
		Assert.Equal(1, (int)g.getCoinInGame);   // 10 cans a coin before the first clear
		dc.EndRound(true);
		Assert.Equal(12, g.currentSingleRound.bestScore);
		Assert.Equal(1, dc.userData.CoinNum);
	}

	/// <summary>
	/// The JudgeShotResult codes in single mode are checked here: 3 when all shots are taken but
	/// the total is below 20, and 1 when the arrows run out first. The code is 2 when the last shot
	/// is judged on score.
	/// </summary>
	[Fact]
	public void SingleJudgeCodes()
	{
		DataClass dc = StartSingle(0);
		GameData g = dc.gameData;
		dc.ResetRoundData();
		for (int i = 0; i < 5; i++) Shot(dc, 0.75f, 3);
		Assert.Equal(3, dc.JudgeShotResult());          // all shots, below 20

		dc.ResetRoundData();
		g.PlayerRemainArrow = 1;
		Shot(dc, 0.01f, 10);
		Assert.Equal(1, dc.JudgeShotResult());          // out of arrows before the last shot
		// A shot count of 4 makes the next shot the fifth and last. Two 10s reach 20, so the
		// result is judged on score and not on the arrows left.
		g.currentShotCount = 4;
		Shot(dc, 0.01f, 10);
		Assert.Equal(2, dc.JudgeShotResult());          // the last shot is judged by score
	}

	/// <summary>
	/// Missions count only hits in the current round. The first round's 8, 8, 6 clears nothing.
	/// After a reset, 8 and 10 clear only the 10 mission. If counts carried across resets, the 8+
	/// count would reach 4 and the 6+ count 5, clearing all three. A cleared mission stays cleared
	/// after the next reset, and one cleared mission is not enough for TryRoundLevelUp.
	/// </summary>
	[Fact]
	public void MissionsCountWithinOneRoundAndKeepTheirClear()
	{
		DataClass dc = StartSingle(0);
		GameData g = dc.gameData;
		// Missions of season 0: a 10, three shots of 8+, five shots of 6+.
		dc.ResetRoundData();
		Shot(dc, 0.15f, 8);
		Shot(dc, 0.15f, 8);
		Shot(dc, 0.35f, 6);
		Assert.Equal(0, g.currentSingleRound.GetClearMissionCount());
		dc.ResetRoundData();
		Shot(dc, 0.15f, 8);
		Shot(dc, 0.01f, 10);
		Assert.Equal(1, g.currentSingleRound.GetClearMissionCount());
		Assert.False(dc.TryRoundLevelUp());
		dc.ResetRoundData();
		Shot(dc, 0.15f, 8);
		Assert.Equal(1, g.currentSingleRound.GetClearMissionCount());
	}

	/// <summary>
	/// aw07 gives BullsShot 1 until ResetRoundData spends it. Item options then add up, and
	/// ConsumeCost spends coins only when the whole cost is there.
	/// </summary>
	[Fact]
	public void SpentArrowsAndOptions()
	{
		DataClass dc = StartSingle(0);
		GameData g = dc.gameData;
		UserData u = dc.userData;
		int equipChanges = 0;
		g.OnItemEquipChange.OnAction += () => equipChanges++;
		u.purchasedItem.Add("aw07");
		u.EquipItem("aw07");
		dc.UpdateFinalOption();
		Assert.Equal(1, g.GetFinalOptionAmt(ItemOptionType.BullsShot));
		dc.ResetRoundData();
		Assert.Equal(0, g.GetFinalOptionAmt(ItemOptionType.BullsShot));
		// Exactly one equip change is seen across EquipItem, UpdateFinalOption and ResetRoundData.
		Assert.Equal(1, equipChanges);
		Assert.DoesNotContain("aw07", u.purchasedItem);

		u.purchasedItem.Add("bw02");
		u.EquipItem("bw02");
		u.purchasedItem.Add("aw06");
		u.EquipItem("aw06");
		// This is read from the user data straight after EquipItem, with no UpdateFinalOption
		// call. The two items' Range add up, written as 40 + 10.
		Assert.Equal(40 + 10, u.GetFinalItemOptionAmount(ItemOptionType.Range).amount);

		// 99 fails and leaves the coins untouched, while 100 succeeds and leaves 0, so
		// scoreAddBonusCost is 100 in the shipped data.
		u.CoinNum = 99;
		Assert.False(u.ConsumeCost(dc.appData.scoreAddBonusCost));
		Assert.Equal(99, u.CoinNum);
		u.CoinNum = 100;
		Assert.True(u.ConsumeCost(dc.appData.scoreAddBonusCost));
		Assert.Equal(0, u.CoinNum);
	}

	/// <summary>
	/// Level_09 with all missions clear still cannot level up, and the missions are kept. Dual
	/// level 1 needs two wins and resets the wins on success. Hunting round 10 needs two bullseyes.
	/// </summary>
	[Fact]
	public void LevelUpsNeedTheirRuleAndStopAtMax()
	{
		DataClass dc = StartSingle(0);
		GameData g = dc.gameData;
		SingleRoundData round = g.currentSingleRound;
		round.missonInfo.ForEach(m => m.isClear = true);
		round.currentLevel = LevelType.Level_09;
		Assert.False(dc.TryRoundLevelUp());
		Assert.Equal(3, round.GetClearMissionCount());
		dc.ResetRoundData();
		Assert.Equal(0 + 100, g.GetFinalScore());   // the top level's bonus

		// Mode, season and round are set by hand here instead of through TestScene.Select.
		g.gameMode = DCGameMode.dual;
		g.currentDualSeason = dc.userData.recordData.dualSeasonInfo[0];
		g.currentDualRound = g.currentDualSeason.roundInfo[0];
		g.currentDualRound.currentLevel = 1;
		g.currentDualRound.winNumber = 1;
		Assert.False(dc.TryRoundLevelUp());           // level 1 needs 2 wins
		g.currentDualRound.winNumber = 2;
		Assert.True(dc.TryRoundLevelUp());
		// A successful dual level-up resets winNumber to 0, so wins are counted for each level.
		Assert.Equal(0, g.currentDualRound.winNumber);

		g.gameMode = DCGameMode.hunting;
		g.currentHuntingSeason = dc.userData.recordData.huntingSeasonInfo[0];
		g.currentHuntingRound = g.currentHuntingSeason.roundInfo[10];   // 2 bullseyes
		g.currentHuntingRound.lastBullseyeCount = 1;
		Assert.False(dc.TryRoundLevelUp());
	}

	/// <summary>
	/// Round 28 at level 0 has not met its target, so it cannot open round 29. Round 29, a bonus
	/// round, opens the next season's first round anyway, and only that round. NextSingleRound then
	/// crosses into that season.
	/// </summary>
	[Fact]
	public void LastRoundOpensNextSeason()
	{
		DataClass dc = StartSingle(28);
		GameData g = dc.gameData;
		GameRecordData r = dc.userData.recordData;
		dc.ResetRoundData();
		Assert.False(g.TryUnlockNextRound());       // level 0 below the target
		Assert.False(r.singleSeasonInfo[0].roundInfo[29].isUnlock);

		g.currentSingleRound = r.singleSeasonInfo[0].roundInfo[29];
		Assert.True(g.TryUnlockNextRound());        // a bonus round opens the next one anyway
		Assert.True(r.singleSeasonInfo[1].isUnlock && r.singleSeasonInfo[1].roundInfo[0].isUnlock);
		Assert.False(r.singleSeasonInfo[1].roundInfo[1].isUnlock);
		// After the last round, NextSingleRound moves to round 0 of the next season rather than
		// past the end of this one.
		dc.NextSingleRound();
		Assert.Same(r.singleSeasonInfo[1].roundInfo[0], g.currentSingleRound);
		Assert.True(g.currentSingleRound.isUnlock);
	}

	/// <summary>
	/// In dual and hunting, round 29 at level 1 counts as cleared. TryUnlockNextRound must then
	/// open season 1 and its first round, but not its second.
	/// </summary>
	[Theory]
	[InlineData(DCGameMode.dual)]
	[InlineData(DCGameMode.hunting)]
	public void ClearedLastRoundLeavesNextSeasonsFirstRoundOpen(DCGameMode mode)
	{
		TestScene.Start();
		GameData g = TestScene.Select(mode, 29);
		// The chained assignment sets both the dual and the hunting round, so Select must leave
		// both non-null whichever mode was chosen.
		g.currentDualRound.currentLevel = g.currentHuntingRound.currentLevel = 1;   // a cleared round
		Assert.True(g.TryUnlockNextRound());
		GameRecordData r = DataClass.Instance.userData.recordData;
		bool[] next = mode == DCGameMode.dual
			? new[] { r.dualSeasonInfo[1].isUnlock, r.dualSeasonInfo[1].roundInfo[0].isUnlocked, r.dualSeasonInfo[1].roundInfo[1].isUnlocked }
			: new[] { r.huntingSeasonInfo[1].isUnlock, r.huntingSeasonInfo[1].roundInfo[0].isUnlock, r.huntingSeasonInfo[1].roundInfo[1].isUnlock };
		Assert.Equal(new[] { true, true, false }, next);
	}

	/// <summary>
	/// Hunting round 0 has 5 arrows. A 14 at 0.01 is a bullseye, and three 8s leave the round
	/// undecided. A miss ends it at 14 + 24 + 0 = 38 against a target of 25.
	/// </summary>
	[Fact]
	public void HuntingRoundWithBullseyeMission()
	{
		DataClass dc = TestScene.Start();
		GameData g = TestScene.Select(DCGameMode.hunting, 0);
		dc.HuntingMissionReset();
		dc.ResetRoundData();
		Assert.Equal(5, g.PlayerRemainArrow);
		Shot(dc, 0.01f, 14);
		for (int i = 0; i < 3; i++) Shot(dc, 0.2f, 8);
		Assert.Equal(0, dc.JudgeShotResult());
		Shot(dc, 1f, 0);
		Assert.Equal(2, dc.JudgeShotResult());        // 38 of 25
		dc.EndRound(true);
		// The single 14 counts as one bullseye, which is stored on the round at EndRound.
		Assert.Equal(1, g.currentHuntingRound.lastBullseyeCount);
		Assert.Equal(1, g.currentHuntingRound.clearCount);
		// The expected best is written as the 38 points shot plus 10. After the level-up, the
		// bullseye mission of level 1 is not yet met.
		Assert.Equal(38 + 10, g.currentHuntingRound.bestScore);
		Assert.True(dc.TryRoundLevelUp());
		Assert.Equal(1, g.currentHuntingRound.currentLevel);
		Assert.False(g.currentHuntingRound.IsClearMission());
	}

	/// <summary>
	/// A dual round 0 with its round data reset. Each set still needs PlaySet's own ResetSetData.
	/// </summary>
	static DataClass StartDuel()
	{
		DataClass dc = TestScene.Start();
		TestScene.Select(DCGameMode.dual, 0);
		dc.ResetRoundData();
		return dc;
	}

	// One set: the player's and the rival's arrows alternate, then the set is judged and ended.
	static void PlaySet(DataClass dc, float player, float rival, float lastRival)
	{
		GameData g = dc.gameData;
		// A new rival arrow for each set. The only thing that tells whose hit it is, is
		// currentFiredArrowModel: null before the player's Shot, and this arrow's object before
		// the rival's Hit.
		var rivalArrow = new GameObject("rivalArrow").AddComponent<ArrowMove>();
		rivalArrow.isRivalArrow = true;
		dc.ResetSetData();
		for (int i = 0; i < 3; i++)
		{
			// Before each of the three pairs the set is still open (0). After the third it is
			// decided (1).
			Assert.Equal(0, dc.JudgeDualSet());
			g.currentFiredArrowModel = null;
			Shot(dc, player, 0);
			g.currentFiredArrowModel = rivalArrow.gameObject;
			Hit(g, i == 2 ? lastRival : rival, 0);
		}
		// The set is judged, ended and counted in that order. DuelSetsWinTheRound reads the set
		// scores this leaves.
		Assert.Equal(1, dc.JudgeDualSet());
		dc.EndDualSet();
		dc.DuelSetCountIncrease();
	}

	/// <summary>
	/// A player 10 at 0.01 against the rival's 0.5 wins each set 2 to 0. One set leaves the round
	/// open, and the second wins it with 4 set points. The win lets level 0 level up.
	/// </summary>
	[Fact]
	public void DuelSetsWinTheRound()
	{
		DataClass dc = StartDuel();
		GameData g = dc.gameData;
		Assert.Equal(20, g.PlayerRemainArrow);
		PlaySet(dc, 0.01f, 0.5f, 0.5f);
		Assert.Equal(new[] { 2, 0 }, new[] { (int)g.playerData.setScore, (int)g.rivalData.setScore });
		Assert.Equal(0, dc.JudgeShotResult());
		PlaySet(dc, 0.01f, 0.5f, 0.5f);
		Assert.Equal(1, dc.JudgeShotResult());
		dc.EndRound(true);
		Assert.Equal(1, g.currentDualRound.winNumber);
		// At level 1 the tier is 0.1 + 0.02 = 0.12, so the rival's distance is 0.8 + (0.05 - 0.8)
		// × 0.12 = 0.71.
		Assert.True(dc.TryRoundLevelUp());
		// Round 0 tier 0.1 plus 0.02 a level, mapped 0.8 (tier 0) .. 0.05 (tier 1).
		Assert.Equal(0.8f - 0.75f * 0.12f, g.GetCurrentRivalFireDist(), 4);
	}

	/// <summary>
	/// Three sets at 0.5 each way are drawn at one point each, 3 to 3. The fourth set must also be
	/// drawn for 4 to 4. JudgeShotResult then compares the two sides' last arrows: 1 for the
	/// player, 2 for the rival.
	/// </summary>
	[Theory]
	[InlineData(0.32f, 0.35f, 1)]   // 7 and 7: the player's last arrow is closer
	[InlineData(0.35f, 0.35f, 1)]   // equal goes to the player
	[InlineData(0.35f, 0.32f, 2)]
	public void DuelTieBreakAfterFourDrawnSets(float player, float lastRival, int result)
	{
		DataClass dc = StartDuel();
		for (int i = 0; i < 3; i++) PlaySet(dc, 0.5f, 0.5f, 0.5f);
		Assert.Equal(0, dc.JudgeShotResult());
		PlaySet(dc, player, 0.35f, lastRival);
		Assert.Equal(4, (int)dc.gameData.playerData.setScore);
		Assert.Equal(4, (int)dc.gameData.rivalData.setScore);
		Assert.Equal(result, dc.JudgeShotResult());
	}

	/// <summary>
	/// In a friend match with wind 3 and movement on, two players take turns, and the two unused
	/// score slots stay -1. Four turns of 8 and 6 give 32 and 24. One more turn ends the match with
	/// 2.
	/// </summary>
	[Fact]
	public void FriendMatchTurnsScoresWindAndMovement()
	{
		DataClass dc = TestScene.Start();
		GameData g = dc.gameData;
		g.gameMode = DCGameMode.friend;
		g.friendVsType = 0;
		dc.userData.friendGameData.windStrength = 3;
		dc.userData.friendGameData.movementFlag = true;
		int turns = 0;
		g.OnFriendTurnUpdate.OnAction += () => turns++;
		dc.ResetRoundData();
		Assert.Equal(new[] { 0, 0, -1, -1 }, g.friendGameScore);
		Assert.True(dc.IsMoveTargetRound());
		Assert.Same(dc.appData.friendTargetMoveStat, dc.GetTargetMoveStat());

		for (int shot = 0; shot < 4; shot++)
		{
			dc.ResetShotEnvData();
			float wind = Mathf.Abs(g.currentWindStrength);
			// The sign of the wind may be either way, hence Abs. Its size from windStrength 3 must
			// lie between 3 and 6.
			Assert.InRange(wind, 3f, 6f);
			Hit(g, 0.2f, 8);
			Assert.Equal(0, dc.JudgeShotResult());
			dc.FriendGameNextTurn();
			Hit(g, 0.4f, 6);
			Assert.Equal(1, dc.JudgeShotResult());
			dc.AllFriendShoted();
		}
		// The turn event fires once per loop, four times in all.
		Assert.Equal(4, turns);
		// 4 × 8 = 32 for the first player and 4 × 6 = 24 for the second.
		Assert.Equal(new[] { 32, 24, -1, -1 }, g.friendGameScore);
		dc.FriendGameNextTurn();
		Assert.Equal(2, dc.JudgeShotResult());
	}
}
