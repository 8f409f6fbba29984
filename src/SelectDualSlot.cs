/*
 * Shows one dual round with its rival's face, level, best score, level-up and crown markers.
 * Clicking it makes the round current and sends SELECT to the game's state machine.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectDualSlot : MonoBehaviour
{
    [HideInNormalInspector]
    public DualRoundData roundData;
    public Image buttonImage;
    public Sprite activeSprite;
    public Sprite disableSprite;
    public Image faceImage;
    public Image levelGauge;
    public Text levelText;
    public GameObject levelUpObj;
    public GameObject crownObj;
    public DCTab levelTab;
    public GameObject bestScoreObj;
    public Text bestScoreText;

    public void Init(DualRoundData data) {
        roundData = data;
        var appData = DataClass.Instance.appData;
        var gameData = DataClass.Instance.gameData;
        // The rival comes from the selected dual season's per-round list, indexed by this round's
        // number.
        var rivalId = gameData.currentDualSeason.GetOriginal().rivalIDPerRound[data.roundNumber];
        faceImage.sprite = RivalOriginalData.dict[rivalId].faceSprite;

        faceImage.SetNativeSize();


        buttonImage.sprite =  data.isUnlocked ? activeSprite : disableSprite;
        GetComponent<Button>().interactable = data.isUnlocked;
        // Tab 0 is for unlocked rounds and 1 for locked ones. Level text and gauge are refreshed
        // only when unlocked.
        levelTab.TabSelect(data.isUnlocked ? 0 : 1);
        bestScoreObj.SetActive(false);
        if (data.isUnlocked) {
            levelText.text = (data.currentLevel + 1).ToString();
            levelGauge.fillAmount = roundData.currentLevel / 9f;
        }


        // Unlike the lock-dependent fields above, the best score shows whenever it is above 0.
        if (roundData.bestScore > 0) {
            bestScoreObj.SetActive(true);
            bestScoreText.text = roundData.bestScore.ToString();
        }

        // The level-up marker shows below Level_09 once wins reach the requirement for the current
        // level. For example, it appears when the requirement is 5 and the round has 5 wins.
        levelUpObj.SetActive(roundData.currentLevel < LevelType.Level_09 && roundData.winNumber >= appData.reqWinPerLevel[roundData.currentLevel]);

        crownObj.SetActive(roundData.currentLevel >= LevelType.Level_09);
    }

    /// <summary>
    /// The dual season is not set here; it must already be current.
    /// </summary>
    public void ButtonAct_Self() {
        DataClass.Instance.gameData.gameMode = DCGameMode.dual;
        DataClass.Instance.gameData.currentDualRound = roundData;
        GameControl.Instance.fsm.SendEvent("SELECT");
    }
}
