using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hunting season button: shows the season and, pressed, selects it and sends SELECT to the
/// storyboard.
/// </summary>
public class ButtonToHuntingSeasonAndMainEvent : MonoBehaviour
{
	public Text seasonNameText;

	HuntingSeasonData seasonData;

	public void UpdateInfo(HuntingSeasonData data)
	{
		seasonData = data;
		// seasonNumber is zero-based; 0 shows as "SEASON 1".
		seasonNameText.text = "SEASON " + (data.seasonNumber + 1);
		GetComponent<Button>().interactable = data.isUnlock;
	}

	public void ButtonAct_Self()
	{
		DataClass.Instance.gameData.gameMode = DCGameMode.hunting;
		DataClass.Instance.gameData.currentHuntingSeason = seasonData;
		GameControl.Instance.fsm.SendEvent("SELECT");
	}
}
