/*
 * Holds the state of one play session, which other code reads and changes through
 * DataClass.Instance.gameData: the mode, the selected season and round for each mode, wind,
 * arrows, scores and the events raised when they change. Most accessors switch on gameMode, so
 * only the season and round pair that matches the mode matters at a time. After a round,
 * TryUnlockNextRound checks whether the player passed and calls OpenNext*Round to set unlock flags
 * in userData.recordData. The Next*Round methods also move the selection forward. GetFinalScore
 * and SetRoundBestScore turn the per-shot data in ScoreData or ScoreAnimalData into a round
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// Serializable container. Its fields are public so the shared instance can be read and written by
/// every game system.
/// </summary>
[System.Serializable]
public class GameData
{
    public bool AdViewFlag;
    public ItemType currentItemSelectedType;
    /// <summary>
    /// Written by ResetWindStrength for the current mode and round; listeners learn of the change
    /// through OnWindChange.
    /// </summary>
    public ObscuredFloat currentWindStrength;
    public ScoreData playerData;
    public ScoreData rivalData;

    //friend VS
    public int[] friendGameScore = new int[] { -1, -1, -1, -1 };
    /// <summary>
    /// ResetFriendScore treats friendVsType + 2 as the number of players, so with the four-slot
    /// score array the usable range is 0 to 2.
    /// </summary>
    public int friendVsType = 0;
    public int currentFriendTurn = 0;
    public DCAction OnFriendScoreUpdate;
    public DCAction OnFriendTurnUpdate;


    public ScoreAnimalData playerAnimalData;

    public DCGameMode gameMode;
    public ObscuredInt getCoinInGame;
    public DCAction OnMissionStepChange;
    public DCAction OnItemEquipChange;
    public DCAction OnArrowHitTarget;
    public DCAction OnArrowFire;
    public DCAction OnWindChange;

    public ObscuredInt targetScore;
    public int[] rankCache = new int[4];
    public int rankLoadFlag = 0;

    //remain arrow
    public ObscuredInt playerRemainArrow;
    /// <summary>
    /// Raised by the PlayerRemainArrow setter with the new count. Writing playerRemainArrow
    /// directly raises nothing.
    /// </summary>
    public DCAction<int> OnPlayerRemainArrow;

    //break piles
    public ObscuredInt breakPilesNum;
    /// <summary>
    /// Raised by the BreakPilesNum setter; as with arrows, only the property notifies.
    /// </summary>
    public DCAction<int> OnBreakPilesNumChange;
    /// <summary>
    /// Recorded as the round's best score in single and hunting bonus rounds, in place of
    /// GetFinalScore.
    /// </summary>
    public ObscuredInt totalBreakPilesNum;

    public Transform targetObject;


    /// <summary>
    /// GetFinalOptionAmt and GetFinalOption scan this list in order, so if a type appears twice
    /// only its first entry counts.
    /// </summary>
    public List<ItemOptionData> finalOption;//바뀐 능력치 리스트



    /// <summary>
    /// Only the pair for the active gameMode is read by currentSeasonNum, currentRoundNum and the
    /// mode switches below. Friend mode has no season or round.
    /// </summary>
    public SingleSeasonData currentSingleSeason;
    public SingleRoundData currentSingleRound;
    public DualSeasonData currentDualSeason;
    public DualRoundData currentDualRound;
    public HuntingSeasonData currentHuntingSeason;
    public HuntingRoundData currentHuntingRound;

    /// <summary>
    /// Gives -1 when the active mode's season is null, and for any mode other than single, dual and
    /// hunting. Callers that use it as a list index need a season selected first.
    /// </summary>
    public int currentSeasonNum {
        get {
            switch (gameMode) {
                case DCGameMode.single:
                    if (currentSingleSeason == null) return -1;
                    return currentSingleSeason.seasonNumber;
                case DCGameMode.dual:
                    if (currentDualSeason == null) return -1;
                    return currentDualSeason.seasonNumber;
                case DCGameMode.hunting:
                    if (currentHuntingSeason == null) return -1;
                    return currentHuntingSeason.seasonNumber;
                default:
                    return -1;
            }
        }
    }

    /// <summary>
    /// Same rule as currentSeasonNum, using the round selected for the active mode.
    /// </summary>
    public int currentRoundNum {
        get {
            switch (gameMode) {
                case DCGameMode.single:
                    if (currentSingleRound == null) return -1;
                    return currentSingleRound.roundNumber;
                case DCGameMode.dual:
                    if (currentDualRound == null) return -1;
                    return currentDualRound.roundNumber;
                case DCGameMode.hunting:
                    if (currentHuntingRound == null) return -1;
                    return currentHuntingRound.roundNumber;
                default:
                    return -1;
            }
        }
    }

    //All Stage


    public GameObject currentPlayerModel; //Active Player (Single) Model
    public GameObject current1stModel; //Single ? current Player Model : first Player (Rival) Model
    public Transform currentTarget;
    public GameObject currentFiredArrowModel;

    public ObscuredInt currentShotCount;

    public ObscuredInt currentSetCount;

    public float aimStartTime; //조준 조정 시작 시간

    public float timeScaleArrowMovie;

    public float currenHitDistance; //맞힌 거리;
    public ObscuredInt currentHitScore;

    /// <summary>
    /// Stores the value first and then raises OnPlayerRemainArrow, so handlers that read the
    /// property see the new count.
    /// </summary>
    public int PlayerRemainArrow {
        get { return playerRemainArrow; }
        set {
            playerRemainArrow = value;
            OnPlayerRemainArrow.doAction(playerRemainArrow);
        }
    }

    /// <summary>
    /// Stores the value and then raises OnBreakPilesNumChange with it.
    /// </summary>
    public int BreakPilesNum {
        get { return breakPilesNum; }
        set {
            breakPilesNum = value;
            OnBreakPilesNumChange.doAction(breakPilesNum);
        }
    }

    /// <summary>
    /// Always returns 0f; the new wind is read from currentWindStrength. Single and hunting bonus
    /// rounds get no wind, while dual rounds always take the season's value for the round.
    /// </summary>
    public float ResetWindStrength() {
        switch (gameMode) {
            case DCGameMode.single:
                if (DataClass.Instance.IsBonusRound()) currentWindStrength = 0f;
                else currentWindStrength = currentSingleSeason.GetWindStrength(currentSingleRound.roundNumber);
                break;
            case DCGameMode.dual:
                currentWindStrength = currentDualSeason.GetWindStrength(currentDualRound.roundNumber);
                break;
            case DCGameMode.hunting:
                if (DataClass.Instance.IsBonusRound()) currentWindStrength = 0f;
                else currentWindStrength = currentHuntingSeason.GetWindStrength(currentHuntingRound.roundNumber);
                break;
            case DCGameMode.friend:
                // Friend wind is uniform between 1x and 2x the configured strength. For example, a
                // strength of 3 gives a magnitude between 3 and 6, such as 4.2, which becomes -4.2
                // half the time.
                var windTemp = UnityEngine.Random.Range(DataClass.Instance.userData.friendGameData.windStrength * 1f,
                    DataClass.Instance.userData.friendGameData.windStrength * 2f);
                // The integer Range excludes 100, so 50 of the 100 possible values flip the sign.
                if (UnityEngine.Random.Range(0, 100) < 50) windTemp = -1 * windTemp;
                currentWindStrength = windTemp;
                
                break;

        }

        // Raised for every mode, including modes with no case above, where the wind is left as it
        // was.
        OnWindChange.doAction();
        return 0f;
    }



    /// <summary>
    /// Evaluates the season's score curve at the round index and rounds up. A curve value of 84.2
    /// gives a target of 85. Modes other than single and hunting get -1.
    /// </summary>
    public int GetTargetScore() {
        switch (gameMode) {
            case DCGameMode.single:
                return Mathf.CeilToInt(currentSingleSeason.GetOriginal().scoreCurve.Evaluate(currentRoundNum));
            case DCGameMode.hunting:
                return Mathf.CeilToInt(currentHuntingSeason.GetOriginal().scoreCurve.Evaluate(currentRoundNum));
            default:
                return -1;
        }
    }

    /// <summary>
    /// Inside a season it unlocks and selects round n+1. On the last round, where n = roundSize -
    /// 1, it unlocks and selects the next season and its round 0. The season list is indexed by
    /// season number, and currentSeasonNum is read before currentSingleSeason is replaced.
    /// </summary>
    public void NextSingleRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.singleSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlock = true;
            currentSingleRound = seasonData.roundInfo[nextRoundNum];
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.singleSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            currentSingleSeason = seasonData;
            seasonData.roundInfo[0].isUnlock = true;
            currentSingleRound = seasonData.roundInfo[0];
        }
    }

    /// <summary>
    /// Same walk as NextSingleRound over dualSeasonInfo. Dual rounds use the isUnlocked flag rather
    /// than isUnlock.
    /// </summary>
    public void NextDualRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.dualSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlocked = true;
            currentDualRound = seasonData.roundInfo[nextRoundNum];
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.dualSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            currentDualSeason = seasonData;
            seasonData.roundInfo[0].isUnlocked = true;
            currentDualRound = seasonData.roundInfo[0];
        }
    }

    /// <summary>
    /// Same walk as NextSingleRound over huntingSeasonInfo.
    /// </summary>
    public void NextHuntingRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.huntingSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlock = true;
            currentHuntingRound = seasonData.roundInfo[nextRoundNum];
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.huntingSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            currentHuntingSeason = seasonData;
            seasonData.roundInfo[0].isUnlock = true;
            currentHuntingRound = seasonData.roundInfo[0];
        }
    }


    /// <summary>
    /// Unlocks the next round, or the next season, without changing the selection. Returns false
    /// only when the current season is the last one. There only the season flag is set; its round 0
    /// is open already.
    /// </summary>
    public bool OpenNextSingleRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.singleSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlock = true;
            return true;
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            if (nextSeasonNum >= DataClass.Instance.userData.recordData.singleSeasonInfo.Count) return false;
            var seasonData = DataClass.Instance.userData.recordData.singleSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            return true;
        }
    }

    /// <summary>
    /// Dual version of OpenNextSingleRound; the round flag here is isUnlocked.
    /// </summary>
    public bool OpenNextDualRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.dualSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlocked = true;
            return true;
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            if (nextSeasonNum >= DataClass.Instance.userData.recordData.dualSeasonInfo.Count) return false;
            var seasonData = DataClass.Instance.userData.recordData.dualSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            return true;
        }
    }
    /// <summary>
    /// Hunting version of OpenNextSingleRound.
    /// </summary>
    public bool OpenNextHuntingRound() {
        if (currentRoundNum < GetCurrentSeasonRoundSize() - 1) {
            var nextRoundNum = currentRoundNum + 1;
            var seasonData = DataClass.Instance.userData.recordData.huntingSeasonInfo[currentSeasonNum];
            seasonData.roundInfo[nextRoundNum].isUnlock = true;
            return true;
        } else {
            var nextSeasonNum = currentSeasonNum + 1;
            if (nextSeasonNum >= DataClass.Instance.userData.recordData.huntingSeasonInfo.Count) return false;
            var seasonData = DataClass.Instance.userData.recordData.huntingSeasonInfo[nextSeasonNum];
            seasonData.isUnlock = true;
            return true;
        }
    }


    /// <summary>
    /// Sets 0 for active player slots and -1 for unused ones. For example, friendVsType 1 means 3
    /// players and gives {0, 0, 0, -1}.
    /// </summary>
    public void ResetFriendScore() {
        var playerCount = friendVsType + 2;
        for (var i = 0; i < friendGameScore.Length; ++i) {
            friendGameScore[i] = i < playerCount ? 0 : -1;
        }
    }


    /// <summary>
    /// Returns 0 when no entry has the type, so a missing option reads as no change.
    /// </summary>
    public int GetFinalOptionAmt(ItemOptionType type) {
        for (var i = 0; i < finalOption.Count; ++i) {
            if (finalOption[i].optionType == type) return finalOption[i].amount;
        }
        return 0;
    }

    /// <summary>
    /// Returns null when no entry has the type, unlike GetFinalOptionAmt.
    /// </summary>
    public ItemOptionData GetFinalOption(ItemOptionType type) {
        for (var i = 0; i < finalOption.Count; ++i) {
            if (finalOption[i].optionType == type) return finalOption[i];
        }
        return null;
    }



    /// <summary>
    /// Delegates to the selected round's LevelUp for the active mode; friend and other modes always
    /// get false.
    /// </summary>
    public bool TryRoundLevelUp() {
        switch(gameMode) {
            case DCGameMode.single:
                return currentSingleRound.LevelUp();
            case DCGameMode.dual:
                return currentDualRound.LevelUp();
            case DCGameMode.hunting:
                return currentHuntingRound.LevelUp();
            default:
                return false;
        }
    }

    /// <summary>
    /// Adds the bullseye bonus to the shot total, scales the sum by the multiplier for the round's
    /// level and floors the result. For example, a sum of 91 with a multiplier of 1.1 gives
    /// floor(100.1) = 100. Only single and hunting can add the max-level bonus.
    /// </summary>
    public int GetFinalScore() {
        var appData = DataClass.Instance.appData;
        switch (gameMode) {
            case DCGameMode.single:
                int finalScore = Mathf.FloorToInt((playerData.GetTotalScore(10) + playerData.bullsEyeCount * DCConst.bullsEyeBonus) * appData.scoreBonusByLevel[currentSingleRound.currentLevel]);
                // The max-level bonus is paid once the round is at Level_09 or above and at least
                // 3 of its missions are cleared.
                if(currentSingleRound.currentLevel >= LevelType.Level_09 && currentSingleRound.GetClearMissionCount() >= 3) {
                    return finalScore + DCConst.maxRoundLevelBonus;
                }
                else {
                    return finalScore;
                }

            case DCGameMode.dual:
                // Dual scoring uses the total over all sets and never adds the max-level bonus.
                return Mathf.FloorToInt((playerData.allSetTotalScore + playerData.bullsEyeCount * DCConst.bullsEyeBonus) * appData.scoreBonusByLevel[currentDualRound.currentLevel]);
            case DCGameMode.hunting:
                finalScore = Mathf.FloorToInt((playerAnimalData.GetTotalScore(10) + playerAnimalData.bullsEyeCount * DCConst.bullsEyeBonus) * appData.scoreBonusByLevel[currentHuntingRound.currentLevel]);
                // Hunting pays the max-level bonus when the last bullseye count recorded by
                // ScoreAnimalData.SetScore reaches the round's missionNumber.
                if (currentHuntingRound.currentLevel >= LevelType.Level_09 && currentHuntingRound.lastBullseyeCount >= currentHuntingRound.missionNumber) {
                    return finalScore + DCConst.maxRoundLevelBonus;
                } else {
                    return finalScore;
                }
            default:
                return 0;
        }
    }

    /// <summary>
    /// For single and hunting, the unlock is refused only when all three hold: the round is still
    /// at level 0 or below, the score is under the target, and this is not a bonus round. A round
    /// that has levelled up always proceeds. Even then OpenNext*Round returns false from the last
    /// season.
    /// </summary>
    public bool TryUnlockNextRound() {
        switch (gameMode) {
            case DCGameMode.single:
                if (currentSingleRound.currentLevel <= 0 &&
                    playerData.GetTotalScore(10) < GetTargetScore()  && DataClass.Instance.IsBonusRound() == false) return false;
                return OpenNextSingleRound();
            case DCGameMode.dual:
                // A dual round at level 0 or below opens the next one only when JudgeShotResult
                // returns 1.
                if (currentDualRound.currentLevel <= 0 && DataClass.Instance.JudgeShotResult() != 1)
                    return false;
                return OpenNextDualRound();
            case DCGameMode.hunting:
                if (currentHuntingRound.currentLevel <= 0 &&
                  playerAnimalData.GetTotalScore(10) < GetTargetScore() && DataClass.Instance.IsBonusRound() == false) return false;
                return OpenNextHuntingRound();
            default:
                return false;
        }
    }

    /// <summary>
    /// Bonus rounds in single and hunting store the total piles broken rather than the final score.
    /// Friend and other modes store nothing.
    /// </summary>
    public void SetRoundBestScore() {
        switch (gameMode) {
            case DCGameMode.single:
                if (DataClass.Instance.IsBonusRound()) {
                    currentSingleRound.SetBestScore(totalBreakPilesNum);
                }
                else {
                    currentSingleRound.SetBestScore(GetFinalScore());
                }
                break;
            case DCGameMode.dual:
                currentDualRound.SetBestScore(GetFinalScore());
                break;
            case DCGameMode.hunting:
                if (DataClass.Instance.IsBonusRound()) {
                    currentHuntingRound.SetBestScore(totalBreakPilesNum);
                }
                else {
                    currentHuntingRound.SetBestScore(GetFinalScore());
                }
                break;
        }
    }

    public int GetCurrentRoundClearCount() {
        switch (gameMode) {
            case DCGameMode.single:
                return currentSingleRound.clearCount;
            case DCGameMode.dual:
                // Dual rounds count wins where the other modes count clears.
                return currentDualRound.winNumber;
            case DCGameMode.hunting:
                return currentHuntingRound.clearCount;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Finds the rival by looking up the season's rival id for the current round index. Returns
    /// null only when no dual season is selected.
    /// </summary>
    public RivalOriginalData GetCurrentRivalData() {
        if (currentDualSeason == null) return null;
        return RivalOriginalData.dict[currentDualSeason.GetOriginal().rivalIDPerRound[currentRoundNum]];
    }

    /// <summary>
    /// Compares both sides' set totals: 1 means the player leads, 2 the rival, 0 a tie.
    /// </summary>
    public int GetDualSetWinner() {
        if (playerData.GetTotalScore(12) > rivalData.GetTotalScore(12)) return 1;
        if (playerData.GetTotalScore(12) < rivalData.GetTotalScore(12)) return 2;
        return 0;
    }

    /// <summary>
    /// Each round level adds 0.02 to the rival tier from the season curve, clamped to 0..1, before
    /// the tier is mapped to a distance. For example, a curve value of 0.5 at level 3 becomes 0.56.
    /// </summary>
    public float GetCurrentRivalFireDist() {
        var fireDist = currentDualSeason.GetOriginal().rivalCurve.RangeEvaluate(currentRoundNum);
        fireDist = Mathf.Clamp(fireDist + (currentDualRound.currentLevel * 0.02f), 0f, 1f);
        return DataClass.Instance.appData.rivalTierToDist.RangeEvaluate(fireDist);
    }

    //Database from here
    public int GetCurrentSeasonRoundSize() {
        // Reads the size from the season's original data. Other modes get 0, and the Next/OpenNext
        // methods treat size - 1 as the last round index.
        switch (gameMode) {
            case DCGameMode.single:
                return currentSingleSeason.GetOriginal().roundSize;
            case DCGameMode.dual:
                return currentDualSeason.GetOriginal().roundSize;
            case DCGameMode.hunting:
                return currentHuntingSeason.GetOriginal().roundSize;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Checks the single, then dual, then hunting season templates, and the first one using this
    /// background decides the result through that season's unlock flag. A background that no season
    /// uses is unavailable.
    /// </summary>
    public bool IsBgAvailable(string bgId) {
        var recordData = DataClass.Instance.userData.recordData;
        for(var i = 0; i < SingleSeasonOrigianlData.list.Count; ++i) {
            if(SingleSeasonOrigianlData.list[i].backgroundId == bgId) {
                return recordData.singleSeasonInfo[SingleSeasonOrigianlData.list[i].seasonNumber].isUnlock;
            }
        }
        for (var i = 0; i < DualSeasonOrigianlData.list.Count; ++i) {
            if (DualSeasonOrigianlData.list[i].backgroundId == bgId) {
                return recordData.dualSeasonInfo[DualSeasonOrigianlData.list[i].seasonNumber].isUnlock;
            }
        }
        for (var i = 0; i < HuntingSeasonOriginalData.list.Count; ++i) {
            if (HuntingSeasonOriginalData.list[i].backgroundId == bgId) {
                return recordData.huntingSeasonInfo [HuntingSeasonOriginalData.list[i].seasonNumber].isUnlock;
            }
        }
        return false;
    }

}

[System.Serializable]
public class RoundStat
{
    public bool isMovingTarget;
}

/// <summary>
/// Hunting score sheet. It keeps per-shot scores in its own scoreList and uses the inherited
/// bonusScoreList for per-shot bonus flags.
/// </summary>
[System.Serializable]
public class ScoreAnimalData : ScoreData
{
    public List<ObscuredInt> scoreList;

    /// <summary>
    /// A taken shot reports its score plus its bonus flag (0 or 1); later shots report -1. The
    /// bullsEyeScore parameter is not used here.
    /// </summary>
    public override int GetScore(int shotCount, int bullsEyeScore = 10)
    {
        if (shotCount < scoreList.Count) return scoreList[shotCount] + bonusScoreList[shotCount];
        else return -1;
    }

    /// <summary>
    /// Replaces scoreList before the base reset runs, so the old shots are gone either way.
    /// </summary>
    public override void ResetScore(int fullCount, bool clearSetScore = false)
    {
        scoreList = new List<ObscuredInt>();
        base.ResetScore(fullCount, clearSetScore);
    }

    /// <summary>
    /// The cast drops the fraction, so 9.7 is stored as 9. The bullseye check still uses the
    /// unrounded value. Each bullseye also updates the current hunting round's lastBullseyeCount,
    /// which GetFinalScore compares with missionNumber.
    /// </summary>
    public override void SetScore(float score)
    {
        scoreList.Add((int)score);
        if (score >= DCConst.animalTargetBullseyeScore) {
            bullsEyeCount++;
            DataClass.Instance.gameData.currentHuntingRound.lastBullseyeCount = bullsEyeCount;
        }
        bonusScoreList.Add(isBonusStarted ? 1 : 0);
        OnScoreChange.doAction();
    }

    /// <summary>
    /// Sums only the stored shot scores; bonus flags and the parameter are left out.
    /// </summary>
    public override int GetTotalScore(int bullsEyeScore = 10)
    {
        ObscuredInt totalScore = 0;
        for (int i = 0; i < scoreList.Count; i++) totalScore += scoreList[i];
        return totalScore;
    }
}
