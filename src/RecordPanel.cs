/*
 * Fills one hill's record card with its image, translated name and K-point, stored record distance
 * and holder name. Stage has to be assigned before Start runs, because Start reads it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordPanel : MonoBehaviour
{
	public Image HillImage;

	public Text HillName;

	public Text Record;

	public Text NameOfHolder;

	public Stage Stage { get; set; }

	private void Start()
	{
		HillImage.sprite = Stage.StageImage;
		HillName.text = TranslationEngine.Instance.Trans[Stage.StageName] + " K-" + Stage.KPoint + "m";
		double recordDistance = SaveManager.Get("HighscoreDistance" + Stage.StageName + " " + Stage.KPoint, 0.0);
		int holderIndex = SaveManager.Get("HighscoreName" + Stage.StageName + " " + Stage.KPoint, -1);
		// A distance of 0 or less counts as no record.
		Record.text = (recordDistance > 0.0) ? (TranslationEngine.Instance.Trans["record-text"] + ": " + recordDistance.ToString("F1") + " m") : TranslationEngine.Instance.Trans["no-record-text"];
		// Holder index -1 is the default when no holder is saved, and it leaves the name blank.
		NameOfHolder.text = (holderIndex >= 0) ? SaveManager.Get("Player" + holderIndex + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (holderIndex + 1)) : string.Empty;
	}
}
