/*
 * Shows the target distance and, when it exceeds the player's final range option, how many metres
 * over it is, together with a gauge sized by the overshoot.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RoundInfo 에서 거리정보를 표시
/// </summary>
public class RoundInfoDist : MonoBehaviour {

    public Text distText;

    public Text overText;
    public Image overGaugeImage;

    void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        UpdateUI();
    }

    private void UpdateUI()
    {
        GameData gameData = DataClass.Instance.gameData;
        DataClass.Instance.UpdateFinalOption();
        int maxDist = gameData.GetFinalOptionAmt(ItemOptionType.Range);



        // 거리정보
        distText.text = string.Format("{0:0}m", gameData.currentTarget.position.z);

        // Compares the rounded distance, so 50.4 m against a range of 50 still counts as in range
        // and the gauge is collapsed to zero width.
        if(Mathf.RoundToInt(gameData.currentTarget.position.z) < maxDist + 1)
        {
            overText.text = string.Empty;

            overGaugeImage.rectTransform.sizeDelta = new Vector2(0, overGaugeImage.rectTransform.sizeDelta.y);
        }
        else
        {
            overText.text = string.Format( Localization.Get("overRange"),
                Mathf.RoundToInt(gameData.currentTarget.position.z - maxDist));


            // 최대 거리에 비해 얼마나 초과했는지 표시
            float gaugePercent = Mathf.Clamp((gameData.currentTarget.position.z - maxDist) / gameData.currentTarget.position.z, 0.06f, 1.0f);
            // The overshoot share is clamped to 0.06..1 before scaling by 212.3: 60 m against 50
            // gives 0.167 and a width near 35.4, while 51 m gives 0.02, raised to 0.06.
            overGaugeImage.rectTransform.sizeDelta = new Vector2(gaugePercent * 212.3f, overGaugeImage.rectTransform.sizeDelta.y);
        }


    }
}
