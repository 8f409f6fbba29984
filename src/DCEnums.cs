using UnityEngine;

public enum DCGameMode
{
    single,
    dual,
    hunting,
    friend
}

public enum ItemType
{
    bow,
    arrow,
    bowString,
    quiver,
    glove,
    character
}

public enum ItemOptionType
{
    BullsShot,
    ExtendArrow,
    Range,
    ShakeDecrease,
    WindDecrease,
    AimTimeExtend
}

// The enum names double as sprite names in DCCostControl.
public enum DCCostType
{
    notAvailable,
    free,
    coins
}

// The value is the bullseye score of the mode.
public enum GameMode
{
    Single = 10
}

// Tab numbers of the level-up message in ResultSingle.
public enum SingleResult
{
    LevelUp = 0,
    MaxLevel = 1
}

// JudgeShotResult codes.
public enum RoundResultType
{
    Win = 2
}

// Round levels run 0..9; compared with int levels, so these are int constants.
public static class LevelType
{
    public const int Level_09 = 9;
}
