using System;
using UnityEngine;
using Xunit;

public class SceneUiTests
{
	[Fact]
	public void ArrowHitScoresByDistanceIntoPlayerData()
	{
		DataClass data = TestScene.Start();
		GameData gameData = data.gameData;
		gameData.gameMode = DCGameMode.single;
		gameData.currentSingleSeason = data.userData.recordData.singleSeasonInfo[0];
		gameData.currentSingleRound = gameData.currentSingleSeason.roundInfo[0];
		data.ResetRoundData();
		data.ResetShotEnvData();
		gameData.currentWindStrength = 0f;

		ArrowMove arrow = TestScene.Arrow(new Vector3(0, 0.35f, 0));
		Host.Step(19);
		arrow.SendMessage("OnTriggerEnter", TestScene.Target.GetComponent<Collider>());

		Assert.Equal(0.35f, gameData.playerData.GetDist(0), 2);
		Assert.Equal(7, gameData.playerData.GetScore(0));
		Assert.Equal("NEXT", TestScene.Storyboard.sentEvents[TestScene.Storyboard.sentEvents.Count - 1]);
	}
}
