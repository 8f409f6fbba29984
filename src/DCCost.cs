using UnityEngine;

[System.Serializable]
public class DCCost
{
    public DCCostType type;
    public int amount;
}

[System.Serializable]
public class ItemOptionData
{
    public ItemOptionType optionType;
    public int amount;
}

/// <summary>
/// A moving target sweeps side to side along x.
/// </summary>
[System.Serializable]
public class TargetMoveStat
{
    // Half-width of the sweep, in units.
    public float distance;
    // Units per second.
    public float speed;
}
