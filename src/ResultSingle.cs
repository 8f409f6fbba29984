/*
 * Shows the single-round result as a chained count-up. Enabling resets the score parts and tries
 * to unlock the next round. The base score is counted first, then the bullseye bonus is added,
 * then the final score is reached, and a level-up check ends the chain. Each stage is the finish
 * callback of the one before, and each stops the running animation on this object first, so only
 * one counter writes scoreText through UpdateScore.
 */
using UnityEngine;
using UnityEngine.UI;


// 결과보기 팝업
public class ResultSingle : DCAnimateClose
{
    // 스코어(기준 점수)
    public GameObject standardScore;

    // 스코어(불스아이 보너스)
    public GameObject bullsScore;

    // 스코어(레벨 보너스 적용)
    public GameObject levelBonus;

    // 신기록 마크
    public GameObject newRecordMark;

    public Text roundNumText;

    // 최종 스코어
    public Text scoreText;

    // 기준 점수
    public Text standardScoreText;

    // 레벨업
    public DCTab levelUpMsg;

    // 다음 라운드 버튼
    public GameObject nextButton;

    private SingleRoundData roundData;



    private void OnEnable()
    {
        // Stops a count left over from an earlier showing so it cannot keep writing the score or
        // fire its finish callback.
        DCAnimation.Stop(gameObject);

        if (DataClass.Instance == null)
    	    return;

        Init(DataClass.Instance.gameData.currentSingleRound);

        // 랭킹을 뷰를 새로고침
        GameObject rankDisp = GameObjectProvider.Instance.GetObject("rankDisplay");
        if (rankDisp != null)
            rankDisp.GetComponent<RecordUIControl>().UploadScore();

    }

    /// <summary>
    /// Hides every score part and the new-record mark and zeroes the text before the first count
    /// starts; roundNumber is zero-based, so round 0 shows as 1.
    /// </summary>
    private void Init(SingleRoundData roundData)
    {
        AppData appData = DataClass.Instance.appData;

        this.roundData = roundData;

        standardScore.SetActive(false);
        bullsScore.SetActive(false);
        levelBonus.SetActive(false);
        levelUpMsg.TabSelect(-1);
        newRecordMark.SetActive(false);

        scoreText.text = "0";

        roundNumText.text = (roundData.roundNumber+1).ToString();

        // 다음 라운드 잠금해제 시도
        TryUnlockNextRound();

        // 기본점수부터 표시 시작
        ShowStandardScore();
    }

    public void ShowStandardScore()
    {
        standardScore.SetActive(true);

        GameData gameData = DataClass.Instance.gameData;

        standardScoreText.text = gameData.playerData.GetTotalScore((int)GameMode.Single).ToString("N0");

        DCAnimation.Stop(gameObject);
        // Counts from 0 to the single-mode total, writing each value through UpdateScore, then
        // calls ShowBullsBonus; N0 adds group separators, so 12345 shows as 12,345.
        DCAnimation.AddCountAnim(gameObject, 0, gameData.playerData.GetTotalScore((int)GameMode.Single), 20, 0.3f, UpdateScore, ShowBullsBonus);
    }

    // 불스아이 보너스 표시
    public void ShowBullsBonus()
    {
        GameData gameData = DataClass.Instance.gameData;

        if(gameData.playerData.bullsEyeCount > 0)
            bullsScore.SetActive(true);
        else
            bullsScore.SetActive(false);

        DCAnimation.Stop(gameObject);

        // Starts where the base count ended and adds bullseyeCount times DCConst.bullsEyeBonus, so
        // a total of 1,200 with 2 bullseyes and a bonus of 50 counts from 1,200 to 1,300; with no
        // bullseyes the row is hidden and both ends are equal.
        DCAnimation.AddCountAnim(gameObject, gameData.playerData.GetTotalScore((int)GameMode.Single), gameData.playerData.GetTotalScore((int)GameMode.Single) + gameData.playerData.bullsEyeCount * DCConst.bullsEyeBonus, 20, 0.3f, UpdateScore, ShowFinalScore);
    }

    // 최종 점수 표시
    public void ShowFinalScore()
    {
        levelBonus.SetActive(true);

        GameData gameData = DataClass.Instance.gameData;

        // Start value for the last count: where the bullseye stage ended, so the counter does not jump.
        int baseScore = gameData.playerData.GetTotalScore((int)GameMode.Single) + gameData.playerData.bullsEyeCount * DCConst.bullsEyeBonus;

        DCAnimation.Stop(gameObject);

        DCAnimation.AddCountAnim(gameObject, baseScore, gameData.GetFinalScore(), 20, 0.3f, UpdateScore, TestLevelUp);

        // The comparison is >=, so tying the stored best score also shows the new-record mark.
        if(gameData.GetFinalScore() >= gameData.currentSingleRound.bestScore)
            newRecordMark.SetActive(true);
        else
            newRecordMark.SetActive(false);
    }

    private void UpdateScore(long num)
    {
        scoreText.text = num.ToString("N0");
    }

    private void TestLevelUp()
    {
        GameData gameData = DataClass.Instance.gameData;
        // A level message appears only when at least three missions are cleared; below Level_09 it
        // is LevelUp, otherwise MaxLevel.
        if(gameData.currentSingleRound.GetClearMissionCount() >= 3)
        {
            // 마지막 라운드의 경우 최대레벨일 경우 표시
            if (gameData.currentSingleRound.currentLevel >= LevelType.Level_09)
            {
                levelUpMsg.TabSelect((int)SingleResult.MaxLevel);
            }
            else
            {
                levelUpMsg.TabSelect((int)SingleResult.LevelUp);
            }
        }
    }

    // 다음 라운드 잠금해제 시도
    private void TryUnlockNextRound()
    {
        GameData gameData = DataClass.Instance.gameData;

        // Round numbers are zero-based, so in a 10-round season round 9 has no next button; this
        // guard also keeps roundInfo[currentRoundNum + 1] in range.
        if (gameData.currentRoundNum >= gameData.GetCurrentSeasonRoundSize() - 1)
        {
            nextButton.SetActive(false);
        }
        else
        {
            if(gameData.currentSingleSeason.roundInfo[gameData.currentRoundNum+1].isUnlock)
            {
                nextButton.SetActive(true);
            }
            else
            {
                // A locked next round is unlocked only after a win, and the button appears only if
                // GameData.TryUnlockNextRound reports success.
                if (DataClass.Instance.JudgeShotResult() == (int)RoundResultType.Win)
                    nextButton.SetActive(DataClass.Instance.gameData.TryUnlockNextRound());
                else
                    nextButton.SetActive(false);
            }

        }
    }

    // 뒤로 버튼 클릭
    private void BackEvent()
    {
        GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("EXITGAME");
    }
}
