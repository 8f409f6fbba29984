/*
 * When enabled, shows the current hunting round's level counted from 1 and its score multiplier
 * with one decimal from appData.scoreBonusByLevel; nothing is written if there is no current
 * round.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundHuntingLvInfo : MonoBehaviour {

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
        HuntingRoundData currentRound = DataClass.Instance.gameData.currentHuntingRound;
        AppData appData = DataClass.Instance.appData;

        if (currentRound == null)
            return;

        if (levelNumText != null)
        {
            levelNumText.text = (currentRound.currentLevel + 1).ToString();
        }

        if (scoreBonusText != null)
        {
            // A multiplier of 1.5 reads "SCORE x 1.5".
            scoreBonusText.text = string.Format("SCORE x {0:0.0}", appData.scoreBonusByLevel[currentRound.currentLevel]);
        }
    }
}
