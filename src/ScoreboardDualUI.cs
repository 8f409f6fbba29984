using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The set points of a duel.
/// </summary>
public class ScoreboardDualUI : MonoBehaviour
{
	public Text playerSetScoreText;
	public Text rivalSetScoreText;

	public void UpdateSetScore()
	{
		GameData gameData = DataClass.Instance.gameData;
		playerSetScoreText.text = gameData.playerData.setScore.ToString();
		rivalSetScoreText.text = gameData.rivalData.setScore.ToString();
	}
}
