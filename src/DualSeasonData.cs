using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved record of one duel season. The original data is looked up, not saved.
/// </summary>
[System.Serializable]
public class DualSeasonData
{
    public int seasonNumber;
    public bool isUnlock;
    public List<DualRoundData> roundInfo;

    public DualSeasonData()
    {
    }

    // Season 0 starts unlocked. Round 0 of every season starts open; the season flag gates it.
    public DualSeasonData(DualSeasonOrigianlData original)
    {
        seasonNumber = original.seasonNumber;
        isUnlock = seasonNumber == 0;
        roundInfo = new List<DualRoundData>();
        for (int i = 0; i < original.roundSize; i++)
        {
            var round = new DualRoundData();
            round.roundNumber = i;
            round.isUnlocked = i == 0;
            roundInfo.Add(round);
        }
    }

    public DualSeasonOrigianlData GetOriginal()
    {
        return DualSeasonOrigianlData.list.Find(x => x.seasonNumber == seasonNumber);
    }

    public float GetWindStrength(int round)
    {
        return GetOriginal().wind[round];
    }
}

[System.Serializable]
public class DualRoundData : RoundData
{
    public bool isUnlocked;
    public int winNumber;

    /// <summary>
    /// Needs appData.reqWinPerLevel[level] wins below the top level; the wins then count again.
    /// </summary>
    public bool LevelUp()
    {
        if (currentLevel >= LevelType.Level_09 || winNumber < DataClass.Instance.appData.reqWinPerLevel[currentLevel]) return false;
        currentLevel++;
        winNumber = 0;
        return true;
    }
}
