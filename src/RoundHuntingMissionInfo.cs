/*
 * Shows hunting mission progress as bullseyes shot against the required count, plus the level and
 * score multiplier. While enabled, UpdateUI is subscribed to the player's score-change event so
 * the panel redraws on each change, and it is removed on disable so a hidden panel is not updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundHuntingMissionInfo : MonoBehaviour {

    public Text currentBullseyeCountText;
    public Text reqBullseyeNumText;

    public Text levelNumText;
    public Text scoreBonusText;
    public Image gaugeImg;

    /// <summary>
    /// Text placed before the required count, so "/" with a mission of 10 gives "/10".
    /// </summary>
    public string splitString = string.Empty;

    private void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        DataClass.Instance.gameData.playerAnimalData.OnScoreChange.OnAction += UpdateUI;

        UpdateUI();
    }

    private void OnDisable()
    {
        if (DataClass.Instance == null)
            return;

        DataClass.Instance.gameData.playerAnimalData.OnScoreChange.OnAction -= UpdateUI;
    }

    // UI 갱신
    private void UpdateUI()
    {
        HuntingRoundData currentRound = DataClass.Instance.gameData.currentHuntingRound;
        AppData appData = DataClass.Instance.appData;

        if (currentRound == null)
            return;

        // 쏜 불스아이의 갯수
        if (currentBullseyeCountText != null)
        {
            currentBullseyeCountText.text = currentRound.lastBullseyeCount.ToString();
        }

        // 목표 불스아이의 갯수
        if (reqBullseyeNumText != null)
        {
            reqBullseyeNumText.text = this.splitString +  currentRound.missionNumber.ToString();
        }

        if(gaugeImg != null)
        {
            // The float cast keeps the ratio fractional: 3 of 10 gives 0.3 instead of integer 0.
            gaugeImg.fillAmount = (float)currentRound.lastBullseyeCount / currentRound.missionNumber;
        }

        if (levelNumText != null)
        {
            levelNumText.text = (currentRound.currentLevel + 1).ToString();
        }

        if (scoreBonusText != null)
        {
            scoreBonusText.text = string.Format("SCORE x {0:0.0}", appData.scoreBonusByLevel[currentRound.currentLevel]);
        }
    }
}
