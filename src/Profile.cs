using UnityEngine;

/// <summary>
/// The player's progress and settings, read from and written to PlayerPrefs.
/// </summary>
public class Profile {
	public bool superBug;
	public bool superBugEnable;
	public bool noGpgs;
	// Written by AchievementManager.SaveToProfile alone, so saving a profile loaded before it keeps them.
	public string achieves;
	public int startCounter;
	// One past the highest completed level.
	public int lastOpenLevel = 1;
	public int showVideoCounter;
	public int failCounter;

	public static Profile LoadProfile() {
		Profile profile = new Profile();
		profile.superBug = PlayerPrefs.GetInt("superBug") == 1;
		profile.superBugEnable = PlayerPrefs.GetInt("superBugEnable") == 1;
		profile.noGpgs = PlayerPrefs.GetInt("noGpgs") == 1;
		profile.achieves = PlayerPrefs.GetString("achieves");
		profile.startCounter = PlayerPrefs.GetInt("startCounter");
		profile.lastOpenLevel = PlayerPrefs.GetInt("lastOpenLevel", 1);
		profile.showVideoCounter = PlayerPrefs.GetInt("showVideoCounter");
		profile.failCounter = PlayerPrefs.GetInt("failCounter");
		return profile;
	}

	public static void SaveProfile(Profile profile) {
		PlayerPrefs.SetInt("superBug", profile.superBug ? 1 : 0);
		PlayerPrefs.SetInt("superBugEnable", profile.superBugEnable ? 1 : 0);
		PlayerPrefs.SetInt("noGpgs", profile.noGpgs ? 1 : 0);
		PlayerPrefs.SetInt("startCounter", profile.startCounter);
		PlayerPrefs.SetInt("lastOpenLevel", profile.lastOpenLevel);
		PlayerPrefs.SetInt("showVideoCounter", profile.showVideoCounter);
		PlayerPrefs.SetInt("failCounter", profile.failCounter);
		PlayerPrefs.Save();
	}

	/// <summary>The level's medal: 0 none, 1 gold, 2 silver, 3 bronze.</summary>
	public int getPlace(int level) {
		return PlayerPrefs.GetInt("place" + level);
	}

	public static bool LoadSoundMute() {
		return PlayerPrefs.GetInt("soundMute") == 1;
	}

	/// <summary>True once after the credits were asked for.</summary>
	public static bool IsShowCredits() {
		if (PlayerPrefs.GetInt("showCredits") != 1) {
			return false;
		}
		PlayerPrefs.SetInt("showCredits", 0);
		PlayerPrefs.Save();
		return true;
	}

	/// <summary>True the first time only.</summary>
	public static bool IsAppFirstRun() {
		if (PlayerPrefs.HasKey("appRun")) {
			return false;
		}
		PlayerPrefs.SetInt("appRun", 1);
		PlayerPrefs.Save();
		return true;
	}
}
