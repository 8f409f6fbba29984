using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's rank on the leaderboard of the mode in play.
/// </summary>
public class RecordUIControl : MonoBehaviour
{
	public Text rankText;

	/// <summary>
	/// Submits the mode's all-season total (rank types 0 single, 1 dual, 2 hunting, as
	/// DCConst.GetLeaderID) and shows the rank that comes back; "-" without one.
	/// </summary>
	public void UploadScore()
	{
		GameData gameData = DataClass.Instance.gameData;
		GameRecordData recordData = DataClass.Instance.userData.recordData;
		int rankType;
		long score;
		switch(gameData.gameMode)
		{
		case DCGameMode.single:
			rankType = 0;
			score = recordData.GetSingleAllSasonScore();
			break;
		case DCGameMode.dual:
			rankType = 1;
			score = recordData.GetDualAllSasonScore();
			break;
		case DCGameMode.hunting:
			rankType = 2;
			score = recordData.GetHuntingAllSasonScore();
			break;
		default:
			return;
		}

		rankText.text = "-";
		GPSubmitScoreHandler.NewGPSubmitScoreHandler(rankType, (type, rank) =>
		{
			rankText.text = rank > 0 ? rank.ToString("N0") : "-";
		}).SubmitScore(score);
	}
}
