/*
 * Shows and stores the split between human and AI players. A slider sets the human count, and the
 * AI count fills the rest of a field of 75 players on a full weekend or 50 otherwise. Both counts
 * and the AI difficulty are written to GameManager's static settings.
 */
using Translation;
using UnityEngine;
using UnityEngine.UI;

public class PlayersText : MonoBehaviour
{
	public Slider slider;

	public Text AIPlayers;

	private Text Players;

	private string playersTranslation;

	private string aiTranslation;

	private void OnEnable()
	{
		Translator trans = TranslationEngine.Instance.Trans;
		playersTranslation = trans["players-count-text"];
		aiTranslation = trans["ai-players-count-text"];
		Players = GetComponent<Text>();
		// Every enable resets the settings to one human, the rest AI, and difficulty 0.
		GameManager.PlayersNumber = 1;
		GameManager.AIPlayersNumber = (GameManager.FullWeekend ? 74 : 49);
		GameManager.AIDifficulty = 0;
		SetPlayers(1f);
	}

	/// <summary>
	/// The slider value is truncated to an int. For example, 3 humans leaves 47 AI players in a
	/// field of 50. Players is only assigned in OnEnable, so OnEnable must run first.
	/// </summary>
	public void SetPlayers(float value)
	{
		if (GameManager.FullWeekend)
		{
			Players.text = playersTranslation + value;
			AIPlayers.text = aiTranslation + (75 - (int)value);
			GameManager.PlayersNumber = (int)value;
			GameManager.AIPlayersNumber = 75 - (int)value;
		}
		else
		{
			Players.text = playersTranslation + value;
			AIPlayers.text = aiTranslation + (50 - (int)value);
			GameManager.PlayersNumber = (int)value;
			GameManager.AIPlayersNumber = 50 - (int)value;
		}
	}

	public void ResetPlayers()
	{
		slider.value = 1f;
	}

	public void SetAIDiff(int value)
	{
		GameManager.AIDifficulty = value;
	}
}
