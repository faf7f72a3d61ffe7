/*
 * Describes one achievement: its display name, which is also its lookup and save key, its
 * per-platform IDs and an unlocked flag. The string constants let callers pass a name wherever an
 * Achievement is expected, through the implicit conversion below.
 */
using Steamworks;
using UnityEngine;

public class Achievement
{
	/// <summary>
	/// Each constant must equal a Name in AchievementsManager's list exactly, or the conversion
	/// finds nothing.
	/// </summary>
	public const string Match1 = "Finish 1st in a match";
	public const string Win50 = "Win 50 times";
	public const string Win250 = "Win 250 times";
	public const string AllHills = "Play on all basic 15 hills at least once";
	public const string Outfit = "Change outfit";
	public const string FallDown = "Fall down after jump";
	public const string Perfect = "Make perfect jump and perfect landing in one match";
	public const string Record = "Beat your own record once";
	public const string Play10Realistic = "Play 10 games on realistic style";
	public const string Play10Normal = "Play 10 games on normal style";
	public const string PlayOnline = "Play an online game";
	public const string Training = "Visit training mode";
	public const string JudgesScore = "Get a score of 60 from judges";
	public const string Money10000 = "Earn 10000 total money";
	public const string Campaign = "Finish campaign mode";
	public const string Win10ToughAI = "Win 10 matches with AI set to tough";

	public string Name
	{
		get;
		set;
	}

	public string SteamId
	{
		get;
		set;
	}

	public string PS4Id
	{
		get;
		set;
	}

	public string XboxId
	{
		get;
		set;
	}

	public bool Unlocked
	{
		get;
		set;
	}

	public Achievement(string name, string steamId, string ps4Id, string xboxId)
	{
		Name = name;
		SteamId = steamId;
		PS4Id = ps4Id;
		XboxId = xboxId;
	}

	/// <summary>
	/// Returns the shared instance held by AchievementsManager, so unlocking through a converted
	/// name changes that instance; a name with no match yields null.
	/// </summary>
	public static implicit operator Achievement(string name)
	{
		return AchievementsManager.GetAchievement(name);
	}
}
