/*
 * Shows one single round's number, level, best score, mission stars, level-up mark and crown.
 * Clicking it makes the round current and sends SELECT to the game's state machine.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleRoundInfo : MonoBehaviour
{
    public int roundNumber;
    public Text roundNumText;
    public Text levelText;
    public Image levelGauge;
    public GameObject bestScoreObj;
    public Text bestScoreText;
    public DCTabSelect bonusSelect;
    public GameObject levelUpMark;
    public GameObject crownObject;
    [HideInNormalInspector]
    public SingleRoundData roundData;
    public Transform[] missionCompleteStar;

    /// <summary>
    /// Number and level are shown one-based, and the gauge is level / 9. Bonus tab 0 means normal,
    /// 1 bonus and 2 locked.
    /// </summary>
    public void UpdateInfo(SingleRoundData data)
    {
        roundNumber = data.roundNumber;
        roundData = data;
        roundNumText.text = (roundNumber + 1).ToString();
        levelText.text = (roundData.currentLevel + 1).ToString();
        levelGauge.fillAmount = roundData.currentLevel / 9f;
        var missionClearCount = roundData.GetClearMissionCount();

        GetComponent<Button>().interactable = data.isUnlock;
        // The level-up mark needs at least 3 cleared missions and a level below Level_09, the same
        // mission count GetFinalScore checks for the max-level bonus.
        levelUpMark.SetActive(data.GetClearMissionCount() >= 3 && data.currentLevel < LevelType.Level_09);

        bestScoreObj.SetActive(false);
        if (data.isUnlock)
        {
            bonusSelect.TabSelect(data.isBonus ? 1 : 0);
            roundNumText.gameObject.SetActive(!data.isBonus);
            if (roundData.bestScore > 0)
            {
                bestScoreObj.SetActive(true);
                bestScoreText.text = roundData.bestScore.ToString();
            }
        }
        else
        {
            roundNumText.gameObject.SetActive(true);
            bonusSelect.TabSelect(2);
        }

        // Shows the first missionClearCount stars. For example, 2 cleared missions light stars 0
        // and 1 and hide the rest.
        for (int i = 0; i < missionCompleteStar.Length; i++)
        {
            missionCompleteStar[i].gameObject.SetActive(i < missionClearCount);
        }

        crownObject.SetActive(roundData.currentLevel >= LevelType.Level_09);
    }

    /// <summary>
    /// Only the mode and round are set, so the matching single season must already be current.
    /// </summary>
    public void ButtonAct_Self()
    {
        DataClass.Instance.gameData.gameMode = DCGameMode.single;
        DataClass.Instance.gameData.currentSingleRound = roundData;
        GameControl.Instance.fsm.SendEvent("SELECT");
    }
}
