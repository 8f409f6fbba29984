/*
 * Shows the player's all-season totals for single, dual and hunting play when the menu is enabled.
 * Its buttons only set the chosen game mode on the shared game data.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectGameModeControl : MonoBehaviour {

    public Text singleScoreText;
    public Text dualScoreText;
    public Text huntingScoreText;



    void OnEnable() {
        GameRecordData recordData = DataClass.Instance.userData.recordData;
        // "n0" formats with group separators and no decimals for the current culture, so 12345
        // shows as "12,345" in English cultures.
        singleScoreText.text = recordData.GetSingleAllSasonScore().ToString("n0");
        dualScoreText.text = recordData.GetDualAllSasonScore().ToString("n0");
        huntingScoreText.text = recordData.GetHuntingAllSasonScore().ToString("n0");
    }
	
	public void ButtonAct_Single () {
        DataClass.Instance.gameData.gameMode = DCGameMode.single;
	}

    public void ButtonAct_Duel() {
		DataClass.Instance.gameData.gameMode = DCGameMode.dual;
    }

    public void ButtonAct_Hunting() {
        DataClass.Instance.gameData.gameMode = DCGameMode.hunting;
    }

	public void ButtonAct_Friend() {
		DataClass.Instance.gameData.gameMode = DCGameMode.friend;
    }
}
