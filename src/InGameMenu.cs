using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game header: round number and wind of the shot about to be taken.
/// </summary>
public class InGameMenu : MonoBehaviour
{
	public Text roundNumText;
	public Text windText;

	public void Refresh()
	{
		GameData gameData = DataClass.Instance.gameData;
		// Friend matches have no round; zero-based rounds show from 1.
		roundNumText.text = gameData.currentRoundNum < 0 ? string.Empty : (gameData.currentRoundNum + 1).ToString();
		windText.text = string.Format("{0:0.0}", Mathf.Abs(gameData.currentWindStrength));
	}
}
