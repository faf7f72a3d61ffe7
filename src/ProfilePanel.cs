/*
 * Shows profile statistics, rebuilding each label every frame. These are the Steam persona name,
 * the saved longest jump and won-match count, and the favourite hill. Start gathers the winter,
 * summer and special stages into one list, and the favourite hill is the stage played most.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePanel : MonoBehaviour
{
	public Text PlayerName;

	public Text LongestJump;

	public Text FavouriteHill;

	public Text WonMatches;

	private List<Stage> stages;

	private string _name
	{
		get
		{
			// The name stays empty while Steam is not initialized.
			if (!SteamManager.Initialized)
			{
				return string.Empty;
			}
			return SteamFriends.GetPersonaName();
		}
	}

	protected void Start()
	{
		stages = new List<Stage>();
		stages.AddRange(StageHolder.Instance.WinterStages);
		stages.AddRange(StageHolder.Instance.SummerStages);
		stages.AddRange(StageHolder.Instance.SpecialStages);
	}

	private void Update()
	{
		PlayerName.text = TranslationEngine.Instance.Trans["profile-name-text"] + ": " + _name;
		LongestJump.text = $"{TranslationEngine.Instance.Trans["longest-jump-text"]}: {SaveManager.Get("LongestJump", 0.0):F1} m";
		// If no stage has been played, "none" is shown. A tie goes to the earliest stage in
		// winter, summer, special order, because OrderByDescending keeps the original order for
		// equal keys.
		FavouriteHill.text = $"{TranslationEngine.Instance.Trans["favourite-hill-text"]}: {((stages.Max((Stage e) => e.Played) <= 0) ? TranslationEngine.Instance.Trans["none-text"] : TranslationEngine.Instance.Trans[stages.OrderByDescending((Stage e) => e.Played).First().StageName])}";
		WonMatches.text = $"{TranslationEngine.Instance.Trans["won-matches-text"]}: {SaveManager.Get("winMatches", 0)}";
	}
}
