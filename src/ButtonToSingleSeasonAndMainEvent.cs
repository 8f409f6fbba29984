using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single season button: shows the season (through SingleSeasonInfo) and, pressed, selects it
/// and sends SELECT to the storyboard.
/// </summary>
public class ButtonToSingleSeasonAndMainEvent : MonoBehaviour
{
	SingleSeasonData seasonData;

	public void UpdateInfo(SingleSeasonData data)
	{
		seasonData = data;
		GetComponent<SingleSeasonInfo>().UpdateInfo(data.seasonNumber);
		// A locked season cannot be pressed.
		GetComponent<Button>().interactable = data.isUnlock;
	}

	public void ButtonAct_Self()
	{
		DataClass.Instance.gameData.gameMode = DCGameMode.single;
		DataClass.Instance.gameData.currentSingleSeason = seasonData;
		GameControl.Instance.fsm.SendEvent("SELECT");
	}
}
