using System;
using UnityEngine;

/// <summary>
/// The game's achievements and whether each is obtained; the states are kept in profile.achieves,
/// one character each.
/// </summary>
public class AchievementManager {
	public static readonly AchievementManager instance = new AchievementManager();

	public Achievement[] achievements = {
		new Achievement(1), new Achievement(2), new Achievement(3), new Achievement(4),
		new Achievement(5), new Achievement(6), new Achievement(7), new Achievement(8)
	};
	public AchieveState[] states;

	private AchievementManager() {
		states = new AchieveState[achievements.Length];
		for (int i = 0; i < states.Length; i++) {
			states[i] = new AchieveState();
		}
	}

	public void RestoreFromString(string s) {
		for (int i = 0; i < states.Length; i++) {
			states[i].obtained = i < s.Length && s[i] == '1';
		}
	}

	public void SaveToProfile() {
		string s = "";
		foreach (AchieveState state in states) {
			s += state.obtained ? "1" : "0";
		}
		PlayerPrefs.SetString("achieves", s);
		PlayerPrefs.Save();
	}

	public Achievement GetAchievement(int id) {
		return Array.Find(achievements, a => a.id == id);
	}

	/// <summary>Null when the id is unknown.</summary>
	public AchieveState GetState(int id) {
		int i = Array.FindIndex(achievements, a => a.id == id);
		return i < 0 ? null : states[i];
	}
}
