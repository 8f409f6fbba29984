/*
 * Updates the duel info panel on enable or Refresh: below Level_09 the trophy and the first
 * message show, at the top level the second message shows instead, and the ad button is hidden
 * while the score enlarger bonus time is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// 결투 정보 표시
public class RoundInfoDuel : MonoBehaviour {

    const string UNITY_AD_EDITOR = "rewardedVideoZone";
    const string UNITY_AD = "reward";

    public DCTab msgTab;

    public GameObject trophyObj;

    public GameObject adBtn;

    private void OnEnable()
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
    /// Picks the ad placement name for the editor or for a device build.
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

        if (gameData.currentDualRound.currentLevel < LevelType.Level_09)
        {
            trophyObj.SetActive(true);
            msgTab.TabSelect(0);
        }
        else
        {
            trophyObj.SetActive(false);
            msgTab.TabSelect(1);
        }

        // 점수 증가가 작용중인지
        if (DataClass.Instance.IsEnlargerBonusTime())
        {
            adBtn.SetActive(false);
        }
        else
        {
            adBtn.SetActive(true);
        }
    }
}
