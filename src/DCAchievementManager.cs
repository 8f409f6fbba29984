/*
 * Keeps one lazily made list of achievements. The constructor adds each one with its goal step
 * and, for a chain, the id of the next entry as built by GetAchieveID. Only after all are added
 * does it hide every entry another one points to, because chains point forward to entries added
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's achievements, made on first use. A chain's later entries start hidden.
/// </summary>
public class DCAchievementManager {
	static DCAchievementManager instance;
	public static DCAchievementManager Instance {
		get {
			if(instance == null) {
				instance = new DCAchievementManager();
			}
			return instance;
		}
	}

	List<DCAchievementEntity> entities = new List<DCAchievementEntity>();

	DCAchievementManager() {
		Add("first_win", 1, null);
		Add("beating_rivalry", 1, null);
		Add("orbit_analysis", 5, "hawk_eye");
		Add("hawk_eye", 5, "archer_miracle");
		Add("archer_miracle", 5, null);
		Add("season_1", 1, "season_2");
		Add("season_2", 1, "season_3");
		Add("season_3", 1, "season_4");
		Add("season_4", 1, "season_5");
		Add("season_5", 1, null);
		Add("piles_of_cans", 1, "piles_of_cans2");
		Add("piles_of_cans2", 1, null);
		foreach(DCAchievementEntity entity in entities) {
			if(entity.chainedAcheveGPG != null) {
				GetAchieveEntity(entity.chainedAcheveGPG).isHidden = true;
			}
		}
	}

	void Add(string name, int goalStep, string chainedName) {
		var entity = new DCAchievementEntity(name, goalStep);
		if(chainedName != null) {
			entity.chainedAcheveGPG = GetAchieveID(chainedName);
		}
		entities.Add(entity);
	}

	public static string GetAchieveID(string name) {
		// For example, hawk_eye gives ACHIEVEMENT_ID_HAWK_EYE_PLACEHOLDER.
		return "ACHIEVEMENT_ID_" + name.ToUpper() + "_PLACEHOLDER";
	}

	public DCAchievementEntity GetAchieveEntityByName(string name) {
		// List.Find gives null when no entry has the name.
		return entities.Find(e => e.name == name);
	}

	public DCAchievementEntity GetAchieveEntity(string id) {
		return entities.Find(e => e.id == id);
	}
}
