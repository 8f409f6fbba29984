using UnityEngine;

/// <summary>
/// The in-game controller: finishes the data start once the save is loaded, and records each hit
/// that ArrowMove announces into the scores of the mode in play.
/// </summary>
public class GameControl : MonoBehaviour
{
	public static GameControl Instance;

	// The storyboard state machine, set in the scene.
	public PlayMakerFSM fsm;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// DataClass.OnEnable has loaded the save by now.
		DataClass.Instance.DataInit();
		DataClass.Instance.UpdateFinalOption();

		GameData gameData = DataClass.Instance.gameData;
		// NonSerialized, so the serializer leaves them null.
		gameData.playerData.OnScoreChange = new DCAction();
		gameData.rivalData.OnScoreChange = new DCAction();
		gameData.playerAnimalData.OnScoreChange = new DCAction();

		gameData.OnArrowHitTarget.OnAction += RecordHit;
	}

	/// <summary>
	/// Removes the fired arrows, those in flight and those stuck in the target.
	/// </summary>
	public void ClearArrow()
	{
		foreach(ArrowMove arrow in FindObjectsOfType<ArrowMove>())
		{
			Destroy(arrow.gameObject);
		}
	}

	void RecordHit()
	{
		GameData gameData = DataClass.Instance.gameData;

		// In a bonus round only cans are announced: every pile counts, and coins come per
		// GetBonusCoinPerPiles piles.
		if(DataClass.Instance.IsBonusRound())
		{
			gameData.BreakPilesNum += 1;
			gameData.totalBreakPilesNum += 1;
			if(gameData.totalBreakPilesNum % DCConst.GetBonusCoinPerPiles(gameData.GetCurrentRoundClearCount()) == 0)
				gameData.getCoinInGame += 1;
			return;
		}

		switch(gameData.gameMode)
		{
		case DCGameMode.single:
			gameData.playerData.SetScore(gameData.currenHitDistance);
			for(int i = 0; i < gameData.currentSingleRound.missonInfo.Count; i++)
			{
				gameData.currentSingleRound.missonInfo[i].CountShot(gameData.currentHitScore);
			}
			gameData.OnMissionStepChange.doAction();
			break;
		case DCGameMode.dual:
			GameObject arrow = gameData.currentFiredArrowModel;
			if(arrow != null && arrow.GetComponent<ArrowMove>().isRivalArrow)
				gameData.rivalData.SetScore(gameData.currenHitDistance);
			else
				gameData.playerData.SetScore(gameData.currenHitDistance);
			break;
		case DCGameMode.hunting:
			gameData.playerAnimalData.SetScore(gameData.currentHitScore);
			break;
		case DCGameMode.friend:
			gameData.friendGameScore[gameData.currentFriendTurn] += gameData.currentHitScore;
			gameData.OnFriendScoreUpdate.doAction();
			break;
		}
	}
}
