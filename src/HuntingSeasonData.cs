using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved record of one hunting season. The original data is looked up, not saved.
/// </summary>
[System.Serializable]
public class HuntingSeasonData
{
    public int seasonNumber;
    public bool isUnlock;
    public List<HuntingRoundData> roundInfo;

    public HuntingSeasonData()
    {
    }

    // Season 0 starts unlocked. Round 0 of every season starts open; the season flag gates it.
    public HuntingSeasonData(HuntingSeasonOriginalData original)
    {
        seasonNumber = original.seasonNumber;
        isUnlock = seasonNumber == 0;
        roundInfo = new List<HuntingRoundData>();
        for (int i = 0; i < original.roundSize; i++)
        {
            var round = new HuntingRoundData();
            round.roundNumber = i;
            round.isUnlock = i == 0;
            round.missionNumber = original.missionNumber[i];
            roundInfo.Add(round);
        }
    }

    public HuntingSeasonOriginalData GetOriginal()
    {
        return HuntingSeasonOriginalData.list.Find(x => x.seasonNumber == seasonNumber);
    }

    public float GetWindStrength(int round)
    {
        return GetOriginal().wind[round];
    }
}

[System.Serializable]
public class HuntingRoundData : RoundData
{
    public bool isUnlock;
    public int clearCount;
    // Bullseyes needed in one round to clear the mission.
    public int missionNumber;
    public int lastBullseyeCount;

    public bool isBonus
    {
        get { return (roundNumber + 1) % 5 == 0; }
    }

    public bool IsClearMission()
    {
        return lastBullseyeCount >= missionNumber;
    }

    /// <summary>
    /// Needs a cleared bullseye mission below the top level; the mission then starts again.
    /// </summary>
    public bool LevelUp()
    {
        if (currentLevel >= LevelType.Level_09 || !IsClearMission()) return false;
        currentLevel++;
        lastBullseyeCount = 0;
        return true;
    }
}
