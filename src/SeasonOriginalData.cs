using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The static data of one season, read from Resources/data. Fields are named as in the files.
/// </summary>
[System.Serializable]
public class SeasonOriginalData
{
    public int seasonNumber;
    public string backgroundId;
    public int roundSize;
    public int shotCount;
    public int arrowCount;
    public List<RoundStat> roundStat;
    public TargetMoveStat targetMoveStat;
    // Target score by round number.
    public AnimationCurve scoreCurve;
    // Wind per round; the sign gives the direction.
    public float[] wind;
}

[System.Serializable]
public class SingleSeasonOrigianlData : SeasonOriginalData
{
    // The missions of every round of the season.
    public List<SingleMissionData> missions;

    public static List<SingleSeasonOrigianlData> list;

    public static void MakeList()
    {
        list = DataList<SingleSeasonOrigianlData>.Load("singleSeason");
    }
}

[System.Serializable]
public class DualSeasonOrigianlData : SeasonOriginalData
{
    public string[] rivalIDPerRound;
    // Rival tier (0..1) by round number.
    public AnimationCurve rivalCurve;

    public static List<DualSeasonOrigianlData> list;

    // The rivals are dual data, so they are read here too.
    public static void MakeList()
    {
        list = DataList<DualSeasonOrigianlData>.Load("dualSeason");
        RivalOriginalData.MakeList();
    }
}

[System.Serializable]
public class HuntingSeasonOriginalData : SeasonOriginalData
{
    // Bullseyes needed per round.
    public int[] missionNumber;

    public static List<HuntingSeasonOriginalData> list;

    public static void MakeList()
    {
        list = DataList<HuntingSeasonOriginalData>.Load("huntingSeason");
    }
}

[System.Serializable]
public class RivalOriginalData
{
    public string id;
    // Resources path of the face sprite.
    public string face;

    public static Dictionary<string, RivalOriginalData> dict;

    public Sprite faceSprite
    {
        get { return Resources.Load<Sprite>(face); }
    }

    public static void MakeList()
    {
        dict = new Dictionary<string, RivalOriginalData>();
        foreach (var rival in DataList<RivalOriginalData>.Load("rival")) dict[rival.id] = rival;
    }
}

/// <summary>
/// JsonUtility reads an object at the top level, so each data file is {"list":[...]}.
/// </summary>
[System.Serializable]
public class DataList<T>
{
    public List<T> list;

    public static List<T> Load(string name)
    {
        return JsonUtility.FromJson<DataList<T>>(Resources.Load<TextAsset>("data/" + name).text).list;
    }
}
