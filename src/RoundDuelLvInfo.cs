/*
 * Fills the duel level panel from the current duel round when enabled: wins toward the next level,
 * the level number and the score multiplier. Each text and image is optional and is skipped when
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundDuelLvInfo : MonoBehaviour {

    public Text currentWinCountText;
    public Text reqWinNumText;
    public Image winGauge;

    public Text levelNumText;
    public Text scoreBonusText;

    private void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        UpdateUI();
    }

    private void UpdateUI()
    {
        DualRoundData currentRound = DataClass.Instance.gameData.currentDualRound;
        AppData appData = DataClass.Instance.appData;

        if (currentRound == null)
            return;
            
        if (currentWinCountText != null)
        {
            // Below Level_09 this shows progress, so 2 wins of 5 required gives "2", "/5" and a
            // 0.4 gauge; at the top level the count is blank, the requirement reads MAX and the
            // gauge is full.
            if (currentRound.currentLevel < LevelType.Level_09)
                currentWinCountText.text = currentRound.winNumber.ToString();
            else
                currentWinCountText.text = string.Empty;
        }

        if (reqWinNumText != null)
        {
            if (currentRound.currentLevel < LevelType.Level_09)
                reqWinNumText.text = "/" + appData.reqWinPerLevel[currentRound.currentLevel].ToString();
            else
                reqWinNumText.text = "MAX";
        }

        if (winGauge != null)
        {
            if (currentRound.currentLevel < LevelType.Level_09)
                winGauge.fillAmount = currentRound.winNumber / (float)appData.reqWinPerLevel[currentRound.currentLevel];
            else
                winGauge.fillAmount = 1.0f;
        }

        if(levelNumText != null)
        {
            // currentLevel counts from zero, so adding 1 shows the first level as 1.
            levelNumText.text = (currentRound.currentLevel + 1).ToString();
        }

        if (scoreBonusText != null)
        {
            scoreBonusText.text = string.Format("SCORE x {0:0.0}", appData.scoreBonusByLevel[currentRound.currentLevel]);
        }
    }
}
