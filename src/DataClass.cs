/*
 * Holds the one scene-wide store of user, game and app data and runs the rules of a round on top
 * of it. OnEnable loads the saved user record, merging in an internal copy when the configured
 * internal path is not the persistent data path, and DataInit then builds the static season tables
 * and extends the saved season records to match them. During play, the reset methods clear
 * gameData counters at round, set and shot scope, ShotArrow and the turn methods advance them, and
 * the Judge methods turn those counters and scores into per-mode result codes. EndRound records
 * clears, best scores and coins, then saves through SaveUserData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using TRS.Platform;

public class DataClass : MonoBehaviour
{
    /// <summary>
    /// Assigned only by Awake, for the first DataClass that finds an object tagged StartScene;
    /// several methods below reach gameData, userData and appData through it.
    /// </summary>
    public static DataClass Instance;
    public Font unicodeFont;
    public UserData userData;
    public GameData gameData;
    public AppData appData;

    void Awake()
    {
        // Any later copy, or a copy in a scene without a StartScene-tagged object, destroys its
        // whole GameObject rather than just this component; Instance is never cleared here, so the
        // first object stays the owner.
        if (Instance != null || GameObject.FindGameObjectWithTag("StartScene") == null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DataClass.Instance = this;
        }
    }

    public bool IsEnlargerBonusTime()
    {
        return userData.IsEnlargerBonusTime();
    }

    /// <summary>
    /// Builds the static original tables first, because the season loops below size the saved lists
    /// against them. Saved entries are only ever appended, never replaced, so existing progress
    /// survives when more seasons are defined.
    /// </summary>
    public void DataInit()
    {
        ItemOriginalData.MakeList();
        SingleSeasonOrigianlData.MakeList();
        DualSeasonOrigianlData.MakeList();
        HuntingSeasonOriginalData.MakeList();

        // Zero marks an unset first play time; it is stored as an OLE Automation date, a double of
        // days, taken from local time.
        if (userData.firstPlayTime == 0)
        {
            userData.firstPlayTime = DateTime.Now.ToOADate();
        }

        userData.UpdateAttendance();
        // The list is null for a record that never held seasons, and shorter when the original
        // tables gained seasons since the save.
        if (userData.recordData.singleSeasonInfo == null || userData.recordData.singleSeasonInfo.Count < SingleSeasonOrigianlData.list.Count)
        {
            if (userData.recordData.singleSeasonInfo == null)
                userData.recordData.singleSeasonInfo = new List<SingleSeasonData>();

            // Example: 3 saved single seasons and 5 originals give innerIdx 3, so entries for
            // seasons 3 and 4 are appended.
            int innerIdx = userData.recordData.singleSeasonInfo.Count;
            for (int i = innerIdx; i < SingleSeasonOrigianlData.list.Count; i++)
            {
                userData.recordData.singleSeasonInfo.Add(new SingleSeasonData(SingleSeasonOrigianlData.list[i]));
                // Only the first appended season can be unlocked here, and only if the last saved
                // season is unlocked and its last round is unlocked with a best score above zero;
                // in the example, season 4 stays locked.
                if (i == innerIdx && innerIdx > 0)
                {
                    var prevSeason = userData.recordData.singleSeasonInfo[innerIdx - 1];
                    if (prevSeason.isUnlock && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].isUnlock
                        && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].bestScore > 0)
                        userData.recordData.singleSeasonInfo[innerIdx].isUnlock = true;
                }
            }
        }

        // The same append-and-unlock step as for single seasons, for dual seasons; their round
        // flag is named isUnlocked.
        if (userData.recordData.dualSeasonInfo == null || userData.recordData.dualSeasonInfo.Count < DualSeasonOrigianlData.list.Count)
        {
            if (userData.recordData.dualSeasonInfo == null)
                userData.recordData.dualSeasonInfo = new List<DualSeasonData>();

            int innerIdx = userData.recordData.dualSeasonInfo.Count;
            for (int i = innerIdx; i < DualSeasonOrigianlData.list.Count; i++)
            {
                userData.recordData.dualSeasonInfo.Add(new DualSeasonData(DualSeasonOrigianlData.list[i]));
                if (i == innerIdx && innerIdx > 0)
                {
                    var prevSeason = userData.recordData.dualSeasonInfo[innerIdx - 1];
                    if (prevSeason.isUnlock && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].isUnlocked
                        && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].bestScore > 0)
                        userData.recordData.dualSeasonInfo[innerIdx].isUnlock = true;
                }
            }
        }

        // The same append-and-unlock step again, for hunting seasons.
        if (userData.recordData.huntingSeasonInfo == null || userData.recordData.huntingSeasonInfo.Count < HuntingSeasonOriginalData.list.Count)
        {
            if (userData.recordData.huntingSeasonInfo == null)
                userData.recordData.huntingSeasonInfo = new List<HuntingSeasonData>();


            int innerIdx = userData.recordData.huntingSeasonInfo.Count;
            for (int i = innerIdx; i < HuntingSeasonOriginalData.list.Count; i++)
            {
                userData.recordData.huntingSeasonInfo.Add(new HuntingSeasonData(HuntingSeasonOriginalData.list[i]));
                if (i == innerIdx && innerIdx > 0)
                {
                    var prevSeason = userData.recordData.huntingSeasonInfo[innerIdx - 1];
                    if (prevSeason.isUnlock && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].isUnlock
                        && prevSeason.roundInfo[prevSeason.roundInfo.Count - 1].bestScore > 0)
                        userData.recordData.huntingSeasonInfo[innerIdx].isUnlock = true;
                }


            }
        }
    }

    public void UpdateAttendance()
    {
        userData.UpdateAttendance();
    }

    /// <summary>
    /// Stamps the current data version before writing, which is the value OnEnable compares on the
    /// next load.
    /// </summary>
    public void SaveUserData()
    {
        userData.version = DCConst.dataVer;
        DCFileManager.writeCacheFile("userData");
    }

    /// <summary>
    /// Resets both sides' scores and the shot counter; JudgeDualSet reports a finished set once
    /// currentShotCount reaches 3 again.
    /// </summary>
    public void ResetSetData()
    {
        gameData.playerData.ResetScore(3);
        gameData.rivalData.ResetScore(3);

        gameData.currentShotCount = 0;
    }

    public void ResetFriendTurnData()
    {
        gameData.currentFriendTurn = 0;
    }

    /// <summary>
    /// Starting arrows depend on the mode: single and hunting use the season's arrowCount plus the
    /// ExtendArrow option, dual always gets 20, and friend gets 10000. The arrow count is computed
    /// before the two consume calls below unequip a consumable arrow.
    /// </summary>
    public void ResetRoundData()
    {
        switch (gameData.gameMode)
        {
            case DCGameMode.single:
                gameData.playerData.ResetScore(gameData.currentSingleSeason.GetOriginal().shotCount, true);
                gameData.playerRemainArrow = gameData.currentSingleSeason.GetOriginal().arrowCount + gameData.GetFinalOptionAmt(ItemOptionType.ExtendArrow);

                // Mission counters belong to single rounds only, so only this case resets them.
                MissionInit();
                GameControl.Instance.ClearArrow();

                break;
            case DCGameMode.dual:
                gameData.playerData.ResetScore(gameData.currentDualSeason.GetOriginal().shotCount, true);
                gameData.rivalData.ResetScore(gameData.currentDualSeason.GetOriginal().shotCount, true);
                gameData.playerRemainArrow = 20;
                break;
            case DCGameMode.hunting:
                gameData.playerAnimalData.ResetScore(gameData.currentHuntingSeason.GetOriginal().shotCount, true);
                gameData.playerRemainArrow = gameData.currentHuntingSeason.GetOriginal().arrowCount + gameData.GetFinalOptionAmt(ItemOptionType.ExtendArrow);
                GameControl.Instance.ClearArrow();
                break;
            case DCGameMode.friend:
                gameData.ResetFriendScore();
                gameData.playerRemainArrow = 10000;
                GameControl.Instance.ClearArrow();
                break;
        }

        // Any equipped arrow from aw02 to aw07 is removed from the purchased items at this point
        // and aw01 is equipped instead.
        ConsumeArrowEachShot();
        ConsumeArrowEndRound();

        // These round-scope counters are zeroed after every mode, so no total carries into the
        // next round.
        gameData.totalBreakPilesNum = 0;
        gameData.getCoinInGame = 0;
        gameData.currentShotCount = 0;
        gameData.currentFriendTurn = 0;
        gameData.currentSetCount = 0;
    }

    /// <summary>
    /// Reads currentSingleRound, so it needs a single round to be selected before it runs.
    /// </summary>
    void MissionInit()
    {
        for (int i = 0; i < gameData.currentSingleRound.missonInfo.Count; i ++)
        {
            gameData.currentSingleRound.missonInfo[i].ResetCount();
        }
    }

    /// <summary>
    /// Returns true if any slot among the first min(maxAttendance, table length) is set. Example:
    /// with a table of length 7 and a larger maxAttendance, only slots 0 to 6 are checked.
    /// </summary>
    public bool IsAttRewardExist()
    {
        bool ret = false;

        for (int i = 0; i < Mathf.Min(DCConst.maxAttendance, userData.attRewardGetTable.Length); i ++)
        {
            if (userData.attRewardGetTable[i])
            {
                ret = true;
            }
        }
        return ret;
    }

    /// <summary>
    /// Resets per shot: BreakPilesNum is cleared here, while totalBreakPilesNum is cleared only per
    /// round. BroadcastMessage reaches the target and all its children, and DontRequireReceiver
    /// keeps it from raising an error when none of them defines UpdateTargetScale.
    /// </summary>
    public void ResetShotEnvData()
    {
        gameData.ResetWindStrength();
        gameData.BreakPilesNum = 0;        
        if (gameData.currentTarget.GetComponent<TargetMover>() != null)
        {
            gameData.currentTarget.GetComponent<TargetMover>().StartMove();
        }

        gameData.currentTarget.gameObject.BroadcastMessage("UpdateTargetScale", SendMessageOptions.DontRequireReceiver);
        
        InGameMenu inGameMenu = FindObjectOfType<InGameMenu>();
        if (inGameMenu != null)
            inGameMenu.Refresh();

        // In friend mode every shot reset also fires the turn update event, so listeners see the
        // current friend's turn.
        if (gameData.gameMode == DCGameMode.friend)
        {
            gameData.OnFriendTurnUpdate.doAction();
        }

    }

    public void ShotArrow()
    {
        // Goes through the PlayerRemainArrow property, unlike the direct playerRemainArrow field
        // written elsewhere.
        gameData.PlayerRemainArrow -= 1;
        gameData.currentShotCount += 1;
    }

    public void FriendGameNextTurn()
    {
        gameData.currentFriendTurn += 1;
    }

    /// <summary>
    /// Counts one shot for each full pass through all friends, then starts again at turn 0.
    /// </summary>
    public void AllFriendShoted()
    {
        gameData.currentShotCount++;
        ResetFriendTurnData();
    }

    /// <summary>
    /// Returns 0 before three shots, then 2 when fewer than 10 piles broke in total, otherwise 1.
    /// Example: after 3 shots with 12 piles broken, the result is 1.
    /// </summary>
    public int judgeShotBonusResult()
    {
        if (gameData.currentShotCount < 3) return 0;

        if (gameData.totalBreakPilesNum < 10) return 2;

        return 1;
    }

    /// <summary>
    /// Codes mean different things per mode. Single and hunting use 0 to continue, 1 when out of
    /// arrows, 2 when cleared and 3 when the score is short. Dual uses 0 to continue, 1 for a
    /// player win and 2 for a rival win. An unlisted mode gives 0.
    /// </summary>
    public int JudgeShotResult()
    {
        switch (gameData.gameMode)
        {
            case DCGameMode.single:
                return JudgeShotSingle();
            case DCGameMode.dual:
                return JudgeShotDual();
            case DCGameMode.hunting:
                return JudgeShotHunting();
            case DCGameMode.friend:
                return JudgeShotFriend();
        }

        return 0;
    }

    /// <summary>
    /// The shot limit is checked before the arrow count, so using the last shot gives a score
    /// verdict of 2 or 3 even with no arrows left.
    /// </summary>
    private int JudgeShotSingle()
    {
        if (gameData.currentShotCount >= gameData.currentSingleSeason.GetOriginal().shotCount)
        {
            if (gameData.playerData.GetTotalScore(10) >= gameData.GetTargetScore())
            {
                // The distance is the target's z minus the Range option, rounded up. Example: z
                // 25.3 and Range 5 give 21, which counts toward orbit_analysis and hawk_eye but
                // not archer_miracle. Each achievement is increased only while it is incomplete.
                int dist = Mathf.CeilToInt(gameData.currentTarget.position.z - gameData.GetFinalOptionAmt(ItemOptionType.Range));
                if (dist >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").Increase(1);
                }
                if (dist >= 20 && !DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").Increase(1);
                }
                if (dist >= 30 && !DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").Increase(1);
                }

                // A round counts as the season's last when currentRoundNum reaches roundSize - 1;
                // with roundSize 10 that is round index 9. Season indexes 0 to 4 map to season_1
                // to season_5, and higher seasons add nothing.
                if (gameData.currentRoundNum >= gameData.currentSingleSeason.GetOriginal().roundSize - 1)
                {
                    if (gameData.currentSeasonNum == 0)
                    {
                        if (!DCAchievementManager.Instance.GetAchieveEntityByName("season_1").isComplete)
                            DCAchievementManager.Instance.GetAchieveEntityByName("season_1").Increase(1);
                    }
                    else if (gameData.currentSeasonNum == 1)
                    {
                        if (!DCAchievementManager.Instance.GetAchieveEntityByName("season_2").isComplete)
                            DCAchievementManager.Instance.GetAchieveEntityByName("season_2").Increase(1);
                    }
                    else if (gameData.currentSeasonNum == 2)
                    {
                        if (!DCAchievementManager.Instance.GetAchieveEntityByName("season_3").isComplete)
                            DCAchievementManager.Instance.GetAchieveEntityByName("season_3").Increase(1);
                    }
                    else if (gameData.currentSeasonNum == 3)
                    {
                        if (!DCAchievementManager.Instance.GetAchieveEntityByName("season_4").isComplete)
                            DCAchievementManager.Instance.GetAchieveEntityByName("season_4").Increase(1);
                    }
                    else if (gameData.currentSeasonNum == 4)
                    {
                        if (!DCAchievementManager.Instance.GetAchieveEntityByName("season_5").isComplete)
                            DCAchievementManager.Instance.GetAchieveEntityByName("season_5").Increase(1);
                    }
                }

                return 2;
            }
            return 3;
        }
        if (gameData.playerRemainArrow <= 0) return 1;
        return 0; 
    }

    /// <summary>
    /// Reaching 4 set points alone decides the match: player alone gives 1, with the distance and
    /// win achievements; rival alone gives 2. EndDualSet adds 2 per set won and 1 each per draw, so
    /// two won sets reach 4.
    /// </summary>
    private int JudgeShotDual()
    {
        if (gameData.playerData.setScore >= 4 && gameData.rivalData.setScore < 4)
        {
            int dist = Mathf.CeilToInt(gameData.currentTarget.position.z - gameData.GetFinalOptionAmt(ItemOptionType.Range));
            if (dist >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").Increase(1);
            }
            if (dist >= 20 && !DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").Increase(1);
            }
            if (dist >= 30 && !DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").Increase(1);
            }

            if (!DCAchievementManager.Instance.GetAchieveEntityByName("first_win").isComplete)
            { 
                DCAchievementManager.Instance.GetAchieveEntityByName("first_win").Increase(1);
            }

            // Counted once, when the player wins the season's last round.
            if (gameData.currentRoundNum >= gameData.currentDualSeason.GetOriginal().roundSize - 1 && !DCAchievementManager.Instance.GetAchieveEntityByName("beating_rivalry").isComplete)
            {
                DCAchievementManager.Instance.GetAchieveEntityByName("beating_rivalry").Increase(1);
            }

            return 1;
        }

        if (gameData.playerData.setScore < 4 && gameData.rivalData.setScore >= 4) return 2;
        // Before four sets are counted the match continues; after that, with neither side alone at
        // 4 or more, the match goes to the smaller GetDist(2).
        if (gameData.currentSetCount < 4) return 0;
        // An equal distance goes to the player.
        if (gameData.playerData.GetDist(2) <= gameData.rivalData.GetDist(2))
            return 1;

        return 2;
    }

    /// <summary>
    /// Follows the single-mode verdict but scores playerAnimalData, and it has no per-season
    /// achievements.
    /// </summary>
    private int JudgeShotHunting()
    {
        if(gameData.currentShotCount >= gameData.currentHuntingSeason.GetOriginal().shotCount)
        {
            if (gameData.playerAnimalData.GetTotalScore(10) >= gameData.GetTargetScore())
            {
                int dist = Mathf.CeilToInt(gameData.currentTarget.position.z - gameData.GetFinalOptionAmt(ItemOptionType.Range));
                if (dist >= 10 && !DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("orbit_analysis").Increase(1);
                }
                if (dist >= 20 && !DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("hawk_eye").Increase(1);
                }
                if (dist >= 30 && !DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").isComplete)
                {
                    DCAchievementManager.Instance.GetAchieveEntityByName("archer_miracle").Increase(1);
                }

                return 2;
            }
            return 3;
        }
        if (gameData.playerRemainArrow <= 0) return 1;
        return 0; 
    }

    /// <summary>
    /// The turn limit is friendVsType + 2 - 1. Example: friendVsType 1 gives winningScore 3, so the
    /// limit is reached at currentFriendTurn 2, which returns 2 when at least 4 shots are counted
    /// and 1 otherwise.
    /// </summary>
    public int JudgeShotFriend()
    {
        int winningScore = Instance.gameData.friendVsType + 2;
        if (gameData.currentShotCount >= 4 && gameData.currentFriendTurn >= winningScore-1)
        {
            return 2;
        }    
        if (gameData.currentFriendTurn >= winningScore-1)
        {
            return 1;
        }
        return 0;
    }

    public int JudgeDualSet()
    {
        if (gameData.currentShotCount >= 3) return 1;

        return 0;
    }

    /// <summary>
    /// Resets rankLoadFlag, which EndRound increments, then loads the saved user record.
    /// </summary>
    void OnEnable()
    {
        gameData.rankLoadFlag = 0;

        Debug.Log(DCFileManager.internalPath + " = " + Application.persistentDataPath);
        if (DCFileManager.internalPath.Equals(Application.persistentDataPath))
        {
            Debug.Log("Internal");
            //This is Android internal path. 
            userData = DCFileManager.readFileBody("userData") as UserData;
        }
        else
        {
            Debug.Log("External");
            //Is External Path... Something Wrong.
            userData = DCFileManager.readFileBody("userData") as UserData;
            // The internal copy's coins are added to the external record first, so the summed
            // count is kept whichever record wins below.
            var internalUserData = DCFileManager.readInnerFileBody("userData") as UserData;

            userData.CoinNum += internalUserData.CoinNum;
            // When the internal record has the higher total season score, it replaces the
            // "userData" file body and becomes userData, keeping the summed coin count.
            if (userData.recordData.GetTotalAllSasonScore() < internalUserData.recordData.GetTotalAllSasonScore())
            {
                int coin = userData.CoinNum;
                DCFileData filedata = DCFileManager.getFileData("userData");
                filedata.FileBody = internalUserData;
                userData = filedata.FileBody as UserData;
                userData.CoinNum = coin;
            }

            // Runs only when the internal copy held coins, which were already added above.
            if (internalUserData.CoinNum > 0)
            {
                DCFileManager.writeInitInnerFile("userData");
            }

        }

        // A saved version newer than dataVer leaves VersionMatch uncalled and opens a dialog
        // instead.
        if (userData.version <= DCConst.dataVer)
        {
            userData.VersionMatch();
        }
        else
        {
            AndroidDialog androidDialog = AndroidDialog.Create("Version Error", "Save file version mismatch.\n Please upgrade this game");
            androidDialog.ActionComplete += OnDialogClose;
        }
    }

    /// <summary>
    /// YES opens the shop URL and NO quits the app; any other result does nothing.
    /// </summary>
    void OnDialogClose(AndroidDialogResult result)
    {
        switch (result)
        {
            case AndroidDialogResult.YES:
                Application.OpenURL(DCConst.androidShopURL);
                break;
            case AndroidDialogResult.NO:
                Application.Quit();
                break;
        }
    }

    public void NextSingleRound()
    {
        gameData.NextSingleRound();
    }

    public void NextDualRound()
    {
        gameData.NextDualRound();
    }

    public void NextHuntingRound()
    {
        gameData.NextHuntingRound();
    }

    /// <summary>
    /// Rebuilt as a new list on every call, holding the six option types in this fixed order.
    /// </summary>
    public void UpdateFinalOption()
    {
        gameData.finalOption = new List<ItemOptionData>();
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.BullsShot));
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.ExtendArrow));
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.Range));
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.ShakeDecrease));
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.WindDecrease));
        gameData.finalOption.Add(userData.GetFinalItemOptionAmount(ItemOptionType.AimTimeExtend));
    }
    
    /// <summary>
    /// aw01 and a missing arrow are left alone. Arrows aw02 to aw06 are given up after one use:
    /// aw01 is equipped and the used id is removed from purchasedItem. Other ids stay equipped.
    /// </summary>
    public void ConsumeArrowEndRound()
    {
        var arrowItem = userData.GetEquippedItem(ItemType.arrow);
        if (arrowItem == null || arrowItem.id == "aw01") return;
        
        switch (arrowItem.id) {
            case "aw02":
            case "aw03":
            case "aw04":
            case "aw05":
            case "aw06":
                userData.EquipItem("aw01");
                userData.purchasedItem.Remove(arrowItem.id);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only aw07 is consumed here. It also rebuilds the final options and fires the equip-change
    /// event, so values derived from the removed arrow are refreshed.
    /// </summary>
    public void ConsumeArrowEachShot()
    {
        var arrowItem = userData.GetEquippedItem(ItemType.arrow);
        if (arrowItem == null || arrowItem.id == "aw01") return;
        
        switch (arrowItem.id) {
            case "aw07":
                userData.EquipItem("aw01");
                userData.purchasedItem.Remove("aw07");
                Instance.UpdateFinalOption();
                Instance.gameData.OnItemEquipChange.doAction();
                break;
        }
    }

    public bool TryRoundLevelUp()
    {
        return gameData.TryRoundLevelUp();
    }

    /// <summary>
    /// A draw gives each side 1 point, a winner gets 2, and any other winner code changes nothing.
    /// Example: a player win and then a draw give 3 to 1. Every ScoreboardDualUI is refreshed
    /// before the set totals are recomputed.
    /// </summary>
    public void EndDualSet()
    {
        switch (gameData.GetDualSetWinner())
        {
            case 0://draw
                gameData.playerData.setScore += 1;
                gameData.rivalData.setScore += 1;
                break;
            case 1://player
                gameData.playerData.setScore += 2;
                break;
            case 2://Rival
                gameData.rivalData.setScore += 2;
                break;
        }

        ScoreboardDualUI[] scbui = FindObjectsOfType<ScoreboardDualUI>();
        for (int i = 0; i < scbui.Length; i++)
        {
            scbui[i].UpdateSetScore();
        }

        gameData.playerData.UpdateAllSetTotalScore(12);
        gameData.rivalData.UpdateAllSetTotalScore(12);
    }

    /// <summary>
    /// Clearing updates a counter for each mode: clearCount for single and hunting, winNumber for
    /// dual, and nothing for friend. The best score, the coin award and the save then run whether
    /// or not the round was cleared.
    /// </summary>
    public void EndRound(bool isCleared)
    {
        gameData.rankLoadFlag++;
        if (isCleared)
        {
            switch (gameData.gameMode)
            {
                case DCGameMode.single:
                    if (IsBonusRound())
                    {
                        // On bonus rounds, 20 or more broken piles count toward piles_of_cans and
                        // 30 or more also toward piles_of_cans2, each only while incomplete.
                        if (gameData.totalBreakPilesNum >= 20 && !DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans").isComplete)
                        { 
                            DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans").Increase(1);
                        }
                        if (gameData.totalBreakPilesNum >= 30 && !DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans2").isComplete)
                        { 
                            DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans2").Increase(1);
                        }
                    }

                    gameData.currentSingleRound.clearCount += 1;
                    break;
                case DCGameMode.dual:
                    gameData.currentDualRound.winNumber += 1;
                    break;
                case DCGameMode.hunting:
                    if (IsBonusRound())
                    {
                        if (gameData.totalBreakPilesNum >= 20 && !DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans").isComplete)
                        {
                            DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans").Increase(1);
                        }
                        if (gameData.totalBreakPilesNum >= 30 && !DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans2").isComplete)
                        {
                            DCAchievementManager.Instance.GetAchieveEntityByName("piles_of_cans2").Increase(1);
                        }
                    }

                    // Keeps this clear's bullseye count on the round; HuntingMissionReset sets it
                    // back to 0.
                    gameData.currentHuntingRound.lastBullseyeCount = gameData.playerAnimalData.bullsEyeCount;
                    gameData.currentHuntingRound.clearCount += 1;
                    break;
            }
        }

        gameData.SetRoundBestScore();

        // Coins earned in the round are kept even for a failed round.
        userData.CoinNum += gameData.getCoinInGame;

        DataClass.Instance.SaveUserData();
    }

    /// <summary>
    /// Every fifth round is a bonus round in single and hunting: currentRoundNum 4, 9, 14 and so
    /// on. Dual and friend rounds never are.
    /// </summary>
    public bool IsBonusRound()
    {
        switch (gameData.gameMode)
        {
            case DCGameMode.single:
            case DCGameMode.hunting:
                if ((gameData.currentRoundNum + 1) % 5 == 0) return true;
                break;
        }

        return false;
    }

    /// <summary>
    /// Reads the current season's roundStat at currentRoundNum, while friend mode uses the saved
    /// friend setting.
    /// </summary>
    public bool IsMoveTargetRound()
    {
        switch (gameData.gameMode)
        {
            case DCGameMode.single:
                return gameData.currentSingleSeason.GetOriginal().roundStat[gameData.currentRoundNum].isMovingTarget;
            case DCGameMode.dual:
                return gameData.currentDualSeason.GetOriginal().roundStat[gameData.currentRoundNum].isMovingTarget;            
            case DCGameMode.hunting:
                return gameData.currentHuntingSeason.GetOriginal().roundStat[gameData.currentRoundNum].isMovingTarget;
            case DCGameMode.friend:
                return Instance.userData.friendGameData.movementFlag;
        }
        return false;
    }

    /// <summary>
    /// Returns null for a mode not listed.
    /// </summary>
    public TargetMoveStat GetTargetMoveStat()
    {
        switch (gameData.gameMode)
        {
            case DCGameMode.single:
                return gameData.currentSingleSeason.GetOriginal().targetMoveStat;
            case DCGameMode.dual:
                return gameData.currentDualSeason.GetOriginal().targetMoveStat;
            case DCGameMode.hunting:
                return gameData.currentHuntingSeason.GetOriginal().targetMoveStat;
            case DCGameMode.friend:
                return Instance.appData.friendTargetMoveStat;
        }
        return null;
    }
    
    public void DuelSetCountIncrease()
    {
        gameData.currentSetCount += 1;
    }

    public void StartScoreBonusTime()
    {
        gameData.playerData.isBonusStarted = true;
    }

    /// <summary>
    /// True only when the ad flag is unset and the enlarger bonus time is not active.
    /// </summary>
    public bool IsEnlargerAdPopTime()
    {
        if (!gameData.AdViewFlag && !IsEnlargerBonusTime()) return true;
        else return false;
    }

    public void SetAdViewFlag(bool flag)
    {
        gameData.AdViewFlag = flag;
    }

    #region PlayFab

    public void SendSingleAnalytic()
    {
    }

    public void SendDuelAnalytic()
    {
    }

    public void SendHuntingAnalystic()
    {
    }

    public void SendFriendAnalystic()
    {
    }

    #endregion

    /// <summary>
    /// Clears the bullseye count that EndRound stores on a cleared hunting round.
    /// </summary>
    public void HuntingMissionReset()
    {
        gameData.currentHuntingRound.lastBullseyeCount = 0;
    }

}
