/*
 * Shows one hunting round's number, level, best score and markers on a button. Clicking it makes
 * that round the current one and sends SELECT to the game's state machine.
 */
using UnityEngine;
using UnityEngine.UI;

public class HuntingRoundInfo : MonoBehaviour
{
    public int roundNumber;
    public Text roundNumText;
    public Text levelText;
    public Image levelGauge;
    public GameObject bestScoreObj;
    public Text bestScoreText;
    public DCTabSelect bonusSelect;
    public GameObject levelUpMark;
    public GameObject maxLevelMark;
    [HideInNormalInspector]
    public HuntingRoundData roundData;

    /// <summary>
    /// Numbers are shown one-based, and the gauge fills as level / 9, so Level_09 is full. Bonus
    /// tab 0 marks a normal round, 1 a bonus round and 2 a locked one. A best score appears only
    /// for unlocked rounds with a score above 0.
    /// </summary>
    public void UpdateInfo(HuntingRoundData data)
    {
        roundNumber = data.roundNumber;
        roundData = data;
        roundNumText.text = (roundNumber + 1).ToString();
        levelText.text = (roundData.currentLevel + 1).ToString();
        levelGauge.fillAmount = roundData.currentLevel / 9f;

        GetComponent<Button>().interactable = data.isUnlock;
        bestScoreObj.SetActive(false);
        levelUpMark.SetActive(data.IsClearMission());
        maxLevelMark.SetActive(data.currentLevel >= LevelType.Level_09);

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
    }

    /// <summary>
    /// Sets only the mode and round, so the hunting season that the round belongs to must already
    /// be current.
    /// </summary>
    public void ButtonAct_Self()
    {
        DataClass.Instance.gameData.gameMode = DCGameMode.hunting;
        DataClass.Instance.gameData.currentHuntingRound = roundData;
        GameControl.Instance.fsm.SendEvent("SELECT");
    }
}
