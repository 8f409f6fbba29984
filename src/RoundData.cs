using UnityEngine;

/// <summary>
/// What the saved rounds of every mode share.
/// </summary>
[System.Serializable]
public class RoundData
{
    public int roundNumber;
    // 0..LevelType.Level_09
    public int currentLevel;
    public int bestScore;

    public void SetBestScore(int score)
    {
        if (score > bestScore) bestScore = score;
    }
}
