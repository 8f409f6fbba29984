using UnityEngine;

/// <summary>
/// One achievement: its local progress, mirrored from and reported to Google Play.
/// </summary>
public class DCAchievementEntity {
	public string name;
	public string id;
	public bool isComplete;
	public bool isHidden;
	public int currentStep;
	public int goalStep;
	// Google Play id of the achievement that follows this one in its chain.
	public string chainedAcheveGPG;

	public DCAchievementEntity(string _name, int _goalStep) {
		name = _name;
		id = DCAchievementManager.GetAchieveID(_name);
		goalStep = _goalStep;
	}

	/// <summary>
	/// Counts n steps; the last step completes it and unlocks it on Google Play, earlier ones increment it there.
	/// </summary>
	public void Increase(int n) {
		currentStep += n;
		if(currentStep >= goalStep) {
			currentStep = goalStep;
			isComplete = true;
			GooglePlayManager.instance.UnlockAchievementById(id);
		}else {
			GooglePlayManager.instance.IncrementAchievementById(id, n);
		}
	}
}
