/*
 * When enabled, shows the current single round's level counted from 1 and its score multiplier
 * with one decimal from appData.scoreBonusByLevel; nothing is written if there is no current
 * round.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundSingleLvInfo : MonoBehaviour {

    public Text levelNumText;
    public Text scoreBonusText;


    private void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        UpdateUI();
    }

    // UI 갱신
    private void UpdateUI()
    {
        SingleRoundData currentRound = DataClass.Instance.gameData.currentSingleRound;
        AppData appData = DataClass.Instance.appData;

        if (currentRound == null)
            return;

        if (levelNumText != null)
        {
            levelNumText.text = (currentRound.currentLevel + 1).ToString();
        }

        if (scoreBonusText != null)
        {
            // A multiplier of 2.0 reads "SCORE x 2.0".
            scoreBonusText.text = string.Format("SCORE x {0:0.0}", appData.scoreBonusByLevel[currentRound.currentLevel]);
        }
    }
}
