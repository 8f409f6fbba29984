/*
 * Fills the single round info panel on enable or Refresh: message tab 0 below Level_09 and tab 1
 * at the top level, the round number counted from 1, the max-level description, the target score,
 * and the ad button, which is hidden while the score bonus time is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// 싱글 라운드 정보 표시
public class RoundInfoSingle : DCAnimateClose
{
    const string UNITY_AD_EDITOR = "rewardedVideoZone";
    const string UNITY_AD = "reward";

    public DCTab msgTab;

    public Text roundNumText;
    public Text roundMaxLevelDesc;
    public Text roundTargetScore;

    public GameObject adBtn;

    void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        UpdateUI();
    }

    // UI 갱신 트리거
    public void Refresh()
    {
        UpdateUI();
    }

    /// <summary>
    /// Returns the ad placement name for the editor or for a device build.
    /// </summary>
    private string UnityAD_ID()
    {
        if (Application.isEditor)
            return UNITY_AD_EDITOR;
        else
            return UNITY_AD;
    }

    // UI 갱신
    private void UpdateUI()
    {
        GameData gameData = DataClass.Instance.gameData;

        if (gameData.currentSingleRound.currentLevel < LevelType.Level_09)
        {
            msgTab.TabSelect(0);
        }
        else
        {
            msgTab.TabSelect(1);
        }

        // currentRoundNum is zero-based, so round 0 shows as 1.
        roundNumText.text = (gameData.currentRoundNum + 1).ToString();
        // The max-level description is always filled with the max-level bonus.
        roundMaxLevelDesc.text = string.Format(Localization.Get("singleMaxLevelDesc"),
            DCConst.maxRoundLevelBonus);
        roundTargetScore.text = gameData.GetTargetScore().ToString();

        // 점수 증가가 작용중인지
        if(DataClass.Instance.IsEnlargerBonusTime())
        {
            adBtn.SetActive(false);
        }
        else
        {
            adBtn.SetActive(true);
        }

    }
}
