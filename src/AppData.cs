using UnityEngine;

/// <summary>
/// The inspector values of DataClass.
/// </summary>
[System.Serializable]
public class AppData
{
    // Score multiplier by round level 0..9.
    public float[] scoreBonusByLevel = new float[] { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 2.0f };

    // Duel wins needed to leave level 0..8.
    public int[] reqWinPerLevel = new int[] { 1, 2, 2, 3, 3, 4, 4, 5, 5 };

    // Rival tier (0 weak, 1 strong) to the rival arrow's distance from the centre, in target radii.
    public AnimationCurve rivalTierToDist = new AnimationCurve(new Keyframe(0f, 0.8f), new Keyframe(1f, 0.05f));

    public TargetMoveStat friendTargetMoveStat = new TargetMoveStat { distance = 1.5f, speed = 1f };

    public DCCost scoreAddBonusCost = new DCCost { type = DCCostType.coins, amount = 100 };
}
