using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The saved progress. Saved with BinaryFormatter, so it holds no engine objects: items are kept
/// by id and looked up in ItemOriginalData.
/// </summary>
[Serializable]
public class UserData
{
    public int version = DCConst.dataVer;
    // OLE Automation date; 0 until DataInit records it.
    public double firstPlayTime;
    public int CoinNum;
    public GameRecordData recordData = new GameRecordData();
    public List<string> purchasedItem = new List<string>();
    // Equipped item id per ItemType.
    public string[] equippedItem;
    // True where a day's attendance reward is waiting.
    public bool[] attRewardGetTable = new bool[DCConst.maxAttendance];
    public double lastAttendanceDay;
    public int attendanceCount;
    public double enlargerBonusEndTime;
    public FriendGameData friendGameData = new FriendGameData();

    // A new save owns and equips the first item of each type.
    public UserData()
    {
        EquipDefaultItems();
    }

    void EquipDefaultItems()
    {
        if (ItemOriginalData.list == null) ItemOriginalData.MakeList();
        equippedItem = new string[Enum.GetValues(typeof(ItemType)).Length];
        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
        {
            var item = ItemOriginalData.list.Find(x => x.itemType == type);
            if (item == null) continue;
            if (!purchasedItem.Contains(item.id)) purchasedItem.Add(item.id);
            equippedItem[(int)type] = item.id;
        }
    }

    public ItemOriginalData GetEquippedItem(ItemType type)
    {
        string id = equippedItem[(int)type];
        ItemOriginalData item;
        if (id == null || !ItemOriginalData.dict.TryGetValue(id, out item)) return null;
        return item;
    }

    public void EquipItem(string id)
    {
        equippedItem[(int)ItemOriginalData.dict[id].itemType] = id;
    }

    /// <summary>
    /// The sum of the equipped items' options of one type.
    /// </summary>
    public ItemOptionData GetFinalItemOptionAmount(ItemOptionType type)
    {
        var ret = new ItemOptionData();
        ret.optionType = type;
        foreach (ItemType itemType in Enum.GetValues(typeof(ItemType)))
        {
            var item = GetEquippedItem(itemType);
            if (item == null) continue;
            foreach (var option in item.options)
            {
                if (option.optionType == type) ret.amount += option.amount;
            }
        }
        return ret;
    }

    /// <summary>
    /// Pays the cost if it can; false leaves the coins as they were.
    /// </summary>
    public bool ConsumeCost(DCCost cost)
    {
        switch (cost.type)
        {
            case DCCostType.free:
                return true;
            case DCCostType.coins:
                if (CoinNum < cost.amount) return false;
                CoinNum -= cost.amount;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The first call on a new day makes that day's reward of the 7-day table available.
    /// </summary>
    public void UpdateAttendance()
    {
        double today = DateTime.Today.ToOADate();
        if (lastAttendanceDay == today) return;
        lastAttendanceDay = today;
        attRewardGetTable[attendanceCount % DCConst.maxAttendance] = true;
        attendanceCount++;
    }

    public bool IsEnlargerBonusTime()
    {
        return DateTime.Now.ToOADate() < enlargerBonusEndTime;
    }

    /// <summary>
    /// Brings a save of version 2 or older up to date: fills what older saves lack.
    /// </summary>
    public void VersionMatch()
    {
        if (recordData == null) recordData = new GameRecordData();
        if (purchasedItem == null) purchasedItem = new List<string>();
        if (equippedItem == null) EquipDefaultItems();
        if (attRewardGetTable == null || attRewardGetTable.Length < DCConst.maxAttendance)
        {
            var table = new bool[DCConst.maxAttendance];
            if (attRewardGetTable != null) attRewardGetTable.CopyTo(table, 0);
            attRewardGetTable = table;
        }
        if (friendGameData == null) friendGameData = new FriendGameData();
        version = DCConst.dataVer;
    }
}

/// <summary>
/// Friend match settings.
/// </summary>
[Serializable]
public class FriendGameData
{
    public float windStrength;
    public bool movementFlag;
}

/// <summary>
/// The season records of the three modes.
/// </summary>
[Serializable]
public class GameRecordData
{
    public List<SingleSeasonData> singleSeasonInfo = new List<SingleSeasonData>();
    public List<DualSeasonData> dualSeasonInfo = new List<DualSeasonData>();
    public List<HuntingSeasonData> huntingSeasonInfo = new List<HuntingSeasonData>();

    public int GetSingleSasonScore(int seasonNum)
    {
        return Sum(singleSeasonInfo[seasonNum].roundInfo);
    }

    public int GetSingleAllSasonScore()
    {
        int sum = 0;
        foreach (var season in singleSeasonInfo) sum += Sum(season.roundInfo);
        return sum;
    }

    public int GetDualAllSasonScore()
    {
        int sum = 0;
        foreach (var season in dualSeasonInfo) sum += Sum(season.roundInfo);
        return sum;
    }

    public int GetHuntingAllSasonScore()
    {
        int sum = 0;
        foreach (var season in huntingSeasonInfo) sum += Sum(season.roundInfo);
        return sum;
    }

    public int GetTotalAllSasonScore()
    {
        return GetSingleAllSasonScore() + GetDualAllSasonScore() + GetHuntingAllSasonScore();
    }

    static int Sum(IEnumerable<RoundData> rounds)
    {
        int sum = 0;
        foreach (var round in rounds) sum += round.bestScore;
        return sum;
    }
}
