/*
 * Keeps one set's arrow distances and bonus flags plus running totals, and turns distances into
 * points. SetScore records a shot, GetScore and GetTotalScore derive points from the lists, and
 * ResetScore starts a new set. Both writers notify OnScoreChange.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class ScoreData {

	[System.NonSerialized]
	public DCAction OnScoreChange;

	public ObscuredInt setFullCount;
	public List<ObscuredFloat> distList;
	public List<ObscuredInt> bonusScoreList;
	public ObscuredInt setScore;

	public ObscuredInt allSetTotalScore;

	public ObscuredBool isBonusStarted;
	public ObscuredInt bullsEyeCount;

    public static int GetScoreByDist( float dist, int bullsEyeScore=10)
    {
        if (dist<0.05f)
        {
            return bullsEyeScore;
        }
        // Points drop by one for each tenth of distance. At 0.37, 3.7 floors to 3 for 7 points;
        // 0.07 gives 10; anything from 1.0 out clamps to 0.
        return (int)Mathf.Clamp(10 - Mathf.Floor(dist * 10f), 0, 10);
    }

	public virtual void SetScore ( float dist) {
        
        
        distList.Add(dist);

        if (dist<0.05f) { //불즈아이 아주 가운데 원안
			bullsEyeCount ++;
		}

        
		// Appended in step with distList, so both lists share the shot index that GetScore uses.
		bonusScoreList.Add(isBonusStarted == true ? 1 : 0);
		OnScoreChange.doAction();
	}

	public virtual int GetScore( int shotCount , int bullsEyeScore=10) {
	    if ( shotCount < distList.Count)
	    {
	        return ScoreData.GetScoreByDist(distList[shotCount], bullsEyeScore) + bonusScoreList[shotCount];
	    }
	    return -1;
		
	}

	public float GetDist(int shotCount) {
	    if ( shotCount < distList.Count )
	    {
	        return distList[shotCount];
	    }

	    // A distance of 2.0 scores 0 in GetScoreByDist, since 10 - 20 clamps to 0.
	    return 2.0f; //첫화살이 또는 쏴도 점수내지 않은 화살 ? 

	}

	public virtual int GetTotalScore ( int bullsEyeScore = 10 ) {

		ObscuredInt total = 0;
		for(int i=0;i<distList.Count;i++) {
			int score = GetScore(i, bullsEyeScore);
			if (score > 0) {
				total += score;
			}
		}
		return total;
	}

	public virtual void ResetScore ( int fullCount , bool clearSetScore = false ) {
		setFullCount = fullCount;
		distList = new List<ObscuredFloat>();
		bonusScoreList = new List<ObscuredInt>();
        if (clearSetScore)
        {
            setScore = 0;
            allSetTotalScore = 0;
            isBonusStarted = false;

            bullsEyeCount = 0;
        }

	    


		OnScoreChange.doAction();
	}



	public void UpdateAllSetTotalScore(int bullsEyeScore=12)
	{

		// Defaults to a bullseye worth 12. A set with one bullseye and one shot at 0.37 adds 19
		// here, where GetTotalScore() alone gives 17.
		allSetTotalScore += GetTotalScore( bullsEyeScore );
	}

}
