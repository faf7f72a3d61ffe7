/*
 * Keeps the single list of achievements, mirrors their unlocked flags in SaveManager under each
 * achievement's name, and reports them to Steam. At startup Unity calls Init, which loads the
 * saved flags and then re-sends every unlocked one to Steam. UnlockAchievement sets a flag,
 * reports it to Steam, and then saves all flags.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public static class AchievementsManager
{
	/// <summary>
	/// Names here are the keys for both lookup and saving, so renaming one loses its saved unlocked
	/// state and breaks the matching constant in Achievement.
	/// </summary>
	private static readonly List<Achievement> Achievements = new List<Achievement>
	{
		new Achievement("Finish 1st in a match", "ACHIEVEMENT_1", string.Empty, "1"),
		new Achievement("Win 50 times", "ACHIEVEMENT_2", string.Empty, "2"),
		new Achievement("Win 250 times", "ACHIEVEMENT_3", string.Empty, "3"),
		new Achievement("Play on all basic 15 hills at least once", "ACHIEVEMENT_4", string.Empty, "4"),
		new Achievement("Change outfit", "ACHIEVEMENT_5", string.Empty, "5"),
		new Achievement("Fall down after jump", "ACHIEVEMENT_6", string.Empty, "6"),
		new Achievement("Make perfect jump and perfect landing in one match", "ACHIEVEMENT_7", string.Empty, "7"),
		new Achievement("Beat your own record once", "ACHIEVEMENT_8", string.Empty, "8"),
		new Achievement("Play 10 games on realistic style", "ACHIEVEMENT_9", string.Empty, "9"),
		new Achievement("Play 10 games on normal style", "ACHIEVEMENT_10", string.Empty, "10"),
		new Achievement("Play an online game", "ACHIEVEMENT_11", string.Empty, "11"),
		new Achievement("Visit training mode", "ACHIEVEMENT_12", string.Empty, "12"),
		new Achievement("Get a score of 60 from judges", "ACHIEVEMENT_13", string.Empty, "13"),
		new Achievement("Earn 10000 total money", "ACHIEVEMENT_14", string.Empty, "14"),
		new Achievement("Finish campaign mode", "ACHIEVEMENT_15", string.Empty, "15"),
		new Achievement("Win 10 matches with AI set to tough", "ACHIEVEMENT_16", string.Empty, "16")
	};

	public static Achievement GetAchievement(string name)
	{
		return Achievements.Find((Achievement e) => e.Name == name);
	}

	/// <summary>
	/// Unity runs this once per launch without any scene object calling it.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void Init()
	{
		LoadAchievements();
		foreach (Achievement achievement in Achievements)
		{
			CheckAchievement(achievement);
		}
	}

	private static void LoadAchievements()
	{
		foreach (Achievement achievement in Achievements)
		{
			// An achievement with no saved entry starts locked.
			achievement.Unlocked = SaveManager.Get(achievement.Name, false);
		}
	}

	private static void SaveAchievements()
	{
		foreach (Achievement achievement in Achievements)
		{
			SaveManager.Set(achievement.Name, achievement.Unlocked);
		}
	}

	public static void UnlockAchievement(Achievement achievement)
	{
		// Already-unlocked achievements skip everything, so repeat calls neither resend nor save.
		if (!achievement.Unlocked)
		{
			achievement.Unlocked = true;
			Debug.Log(achievement.Name);
			// Steam errors are swallowed so the local flag is still saved; CheckAchievement sends
			// it again on the next launch.
			try
			{
				SteamUserStats.SetAchievement(achievement.SteamId);
				SteamUserStats.StoreStats();
			}
			catch
			{
			}
			// Writes every achievement's flag, not only this one.
			SaveAchievements();
		}
	}

	private static void CheckAchievement(Achievement achievement)
	{
		if (achievement.Unlocked)
		{
			Debug.Log(achievement.Name);
			try
			{
				SteamUserStats.SetAchievement(achievement.SteamId);
				SteamUserStats.StoreStats();
			}
			catch
			{
			}
		}
	}
}
