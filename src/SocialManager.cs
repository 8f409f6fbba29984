using UnityEngine;
using System;

/// <summary>
/// Google Play sign-in and the achievement load, made on first use.
/// </summary>
public class SocialManager {
	static SocialManager instance;
	public static SocialManager Instance {
		get {
			if(instance == null) {
				instance = new SocialManager();
			}
			return instance;
		}
	}

	public void SignToSocialAction(Action<bool> loginRecieve) {
		GPLoginHandler.NewGPLoginHandler(loginRecieve).Login();
	}

	public void LoadAchievement() {
		new GPLoadAchievement(null).AchievementLoad();
	}
}
