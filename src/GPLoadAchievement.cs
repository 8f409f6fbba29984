/*
 * Pulls achievement states from Google Play into the local achievement entities, then asks Google
 * Play to reveal the chained follow-ups of hidden ones. AchievementLoad subscribes to the load
 * event before it starts the load. The handler unsubscribes at once, so each call gets one result,
 * which it passes to the callback given to the constructor.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GPLoadAchievement {
	public Action<bool> loadReceive;

	//LOAD ACHI
	public GPLoadAchievement(Action<bool> _loadReceive) {
		if(_loadReceive != null) {
			loadReceive = _loadReceive;
		}
	}
	
	public void AchievementLoad() {
		GooglePlayManager.ActionAchievementsLoaded += OnAchivmentsLoaded;
		GooglePlayManager.instance.LoadAchievements();
	}
	
	private void OnAchivmentsLoaded(GooglePlayResult result) {
		GooglePlayManager.ActionAchievementsLoaded -= OnAchivmentsLoaded;
		if (result.isSuccess) {
			// Ids with no local entity are skipped. For the rest, the steps are copied and each of
			// the three states sets isComplete and isHidden.
			foreach (GPAchievement ach in GooglePlayManager.instance.Achievements) {
				DCAchievementEntity achievement = DCAchievementManager.Instance.GetAchieveEntity(ach.id);
				if(achievement == null) continue;
				achievement.currentStep = ach.currentSteps;
				achievement.goalStep = ach.totalSteps;
				switch(ach.state) {
				case GPAchievementState.STATE_HIDDEN:
					achievement.isComplete = false;
					achievement.isHidden = true;
					break;
				case GPAchievementState.STATE_REVEALED:
					achievement.isComplete = false;
					achievement.isHidden = false;
					break;
				case GPAchievementState.STATE_UNLOCKED:
					achievement.isComplete = true;
					achievement.isHidden = false;
					break;
				}
			}

			// HIDDEN 이면 다음이 있는확인하고 표시도
			foreach (GPAchievement ach in GooglePlayManager.instance.Achievements) {
				DCAchievementEntity achievement = DCAchievementManager.Instance.GetAchieveEntity(ach.id);
				if(achievement == null) continue;
				switch(ach.state) {
				case GPAchievementState.STATE_HIDDEN:
					if(string.IsNullOrEmpty(achievement.chainedAcheveGPG) == false && DCAchievementManager.Instance.GetAchieveEntity(achievement.chainedAcheveGPG).isHidden == true) {
						GooglePlayManager.instance.RevealAchievementById(achievement.chainedAcheveGPG);
					}
					break;
				}
			}

			if(loadReceive != null) {
					loadReceive(true);
			}
		}else {
			// On failure no entity is changed.
			if(loadReceive != null) {
				loadReceive(false);
			}
		}
	}
}
