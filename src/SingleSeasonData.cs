using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved record of one single season. The original data is looked up, not saved.
/// </summary>
[System.Serializable]
public class SingleSeasonData
{
    public int seasonNumber;
    public bool isUnlock;
    public List<SingleRoundData> roundInfo;

    public SingleSeasonData()
    {
    }

    // Season 0 starts unlocked. Round 0 of every season starts open; the season flag gates it.
    public SingleSeasonData(SingleSeasonOrigianlData original)
    {
        seasonNumber = original.seasonNumber;
        isUnlock = seasonNumber == 0;
        roundInfo = new List<SingleRoundData>();
        for (int i = 0; i < original.roundSize; i++)
        {
            var round = new SingleRoundData();
            round.roundNumber = i;
            round.isUnlock = i == 0;
            round.missonInfo = new List<SingleMissionData>();
            foreach (var mission in original.missions)
            {
                var copy = new SingleMissionData();
                copy.minScore = mission.minScore;
                copy.goal = mission.goal;
                round.missonInfo.Add(copy);
            }
            roundInfo.Add(round);
        }
    }

    public SingleSeasonOrigianlData GetOriginal()
    {
        return SingleSeasonOrigianlData.list.Find(x => x.seasonNumber == seasonNumber);
    }

    public float GetWindStrength(int round)
    {
        return GetOriginal().wind[round];
    }
}

[System.Serializable]
public class SingleRoundData : RoundData
{
    public bool isUnlock;
    public int clearCount;
    public List<SingleMissionData> missonInfo;

    // Every fifth round is a bonus round (as DataClass.IsBonusRound).
    public bool isBonus
    {
        get { return (roundNumber + 1) % 5 == 0; }
    }

    public int GetClearMissionCount()
    {
        int count = 0;
        foreach (var mission in missonInfo)
        {
            if (mission.isClear) count++;
        }
        return count;
    }

    /// <summary>
    /// Needs 3 cleared missions below the top level; the missions then start again.
    /// </summary>
    public bool LevelUp()
    {
        if (currentLevel >= LevelType.Level_09 || GetClearMissionCount() < 3) return false;
        currentLevel++;
        foreach (var mission in missonInfo)
        {
            mission.isClear = false;
            mission.ResetCount();
        }
        return true;
    }
}

/// <summary>
/// Shots scoring minScore or more are counted; goal of them within one round (ResetCount starts
/// each round) clears the mission, and it stays cleared until the round levels up.
/// </summary>
[System.Serializable]
public class SingleMissionData
{
    public int minScore;
    public int goal;
    public int count;
    public bool isClear;

    public void ResetCount()
    {
        count = 0;
    }

    public void CountShot(int score)
    {
        if (score < minScore) return;
        count++;
        if (count >= goal) isClear = true;
    }
}
