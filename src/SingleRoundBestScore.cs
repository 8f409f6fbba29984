using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 라운드(싱글)에 표시되는 최고점수
/// </summary>
public class SingleRoundBestScore : MonoBehaviour {

    // 최고점수 표시부
    public Text bestScoreText;

    // 오브젝트가 처음 표시될 경우
    private void OnEnable()
    {
        // The popup can be enabled before the data singleton exists; it then leaves the text
        // unchanged.
        if (DataClass.Instance == null)
            return;

        // 최고점수 갱신
        UpdateUI();
    }


    // 최고점수를 갱신
    private void UpdateUI()
    {
        GameData gameData = DataClass.Instance.gameData;
        // 최고점수 갱신
        bestScoreText.text = gameData.currentSingleRound.bestScore.ToString("N0");
    }

}
