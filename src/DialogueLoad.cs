using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a save loaded from the cloud (its coins and score; the cover image url is not shown);
/// confirming makes it the current save.
/// </summary>
public class DialogueLoad : DCObject
{
	public Text coinText;
	public Text scoreText;

	UserData userData;

	public void Init(string url, UserData userData)
	{
		this.userData = userData;
		coinText.text = userData.CoinNum.ToString("N0");
		scoreText.text = userData.recordData.GetTotalAllSasonScore().ToString("N0");
		Startup();
	}

	public void ButtonAct_Load()
	{
		DataClass.Instance.userData = userData;
		// The file cache holds the body that SaveUserData writes.
		DCFileManager.getFileData("userData").FileBody = userData;
		DataClass.Instance.UpdateFinalOption();
		DataClass.Instance.SaveUserData();
		Quit();
	}

	public void ButtonAct_Cancel()
	{
		Quit();
	}
}
