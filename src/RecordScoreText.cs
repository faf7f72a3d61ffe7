/*
 * Shows the stored record for the current stage, re-reading it every frame so a newly saved record
 * appears at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordScoreText : MonoBehaviour
{
	private Text record;

	private void Start()
	{
		record = GetComponent<Text>();
	}

	private void Update()
	{
		// Nothing is updated while StageId is past the end of the stage list.
		if (GameManager.StageId >= GameManager.Stages.Count)
		{
			return;
		}
		double recordDistance = SaveManager.Get("HighscoreDistance" + GameManager.Stages[GameManager.StageId].StageName + " " + GameManager.Stages[GameManager.StageId].KPoint, 0.0);
		record.text = $"{TranslationEngine.Instance.Trans["record-text"]}: {recordDistance:F1} m";
	}
}
