/*
 * Holds game-wide constants for data files, timing, scoring and leaderboards, plus two helpers:
 * one turns a count of cleared bonuses into how many piles earn a coin, the other maps a
 * leaderboard type to its ID.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DCConst {
	public const string resourceFileDataPath = "data/";
	public const string encryptKey1 = "KEY1_PLACEHOLDER";
	public const string encryptKey2 = "KEY2_PLACEHOLDER";
	public const string fileExtString = ".bytes";
	
	public const int resourceLifeCount = 2;
	
	public const int defaultSalaryInterval = 60;
	public const int defaultADFreeDiaInterval = 60; //a min

	public const int dataVer = 2;
	
	public const int maxAttendance = 7;
	public const float ratePopTime = 60f * 5; //pop every 5 min
	
	public const float soundDisableTime = 0.5f; 
	
	public const float loadingTime = 0.5f;
	
	// bonus time length
	public const int enlargerBonusTime = 10;
	// enlarger's boost scale
	public const float enlargetScale = 1.5f;
	
	// speed related
	public const float bowDefaultMoveSpeed = 35f;
	
	public const string androidShopURL = "market://details?id=com.lorrivel.crossbow3d";
	
	public const float bonusPileDist = 20;
	
	public const int maxRoundLevel = 10;
	public const int animalTargetBullseyeScore = 14;
	public const int maxRoundLevelBonus = 100;
	public const int bonusCoinPerPiles = 10;
	public const int bullsEyeBonus = 10;
	
	//return how many pile you need clear to gain 1 coin.
	// 10 , -33% , -33% , -33% , -33%
	public static int GetBonusCoinPerPiles(int bonusClearNum) {
		//(minimum will be 1)
		if(bonusClearNum>=5)
			return 1;
		
		ObscuredFloat c = bonusCoinPerPiles;
		
		// Divides the base of 10 by enlargetScale once per cleared bonus and rounds up, so 2
		// clears give 10/1.5/1.5 = 4.44, which becomes 5; a negative count skips the loop and
		// returns 10.
		for(int i=0;i<bonusClearNum;++i){
			c=c/enlargetScale;
		}
		
		return Mathf.CeilToInt(c);
	}

	public static string GetLeaderID(int type) {
		switch(type) {
		case 0:
			return "LEADERBOARD_ID_0_PLACEHOLDER";
		case 1:
			return "LEADERBOARD_ID_1_PLACEHOLDER";
		case 2:
			return "LEADERBOARD_ID_2_PLACEHOLDER";
		// Any type other than 0, 1 or 2 yields null.
		default:
			return null;
		}
	}
}
