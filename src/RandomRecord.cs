/*
 * Shows one randomly chosen hill record whenever the object starts or is re-enabled. From all
 * winter, summer and special stages it keeps those with a stored distance above 0, picks one at
 * random, and prints the hill, its K-point, the distance to one decimal place and the holder's
 * saved name. If no stage has a record, or StageHolder is missing, the text is left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomRecord : MonoBehaviour
{
	private void Start()
	{
		Rand();
	}

	private void OnEnable()
	{
		Rand();
	}

	private void Rand()
	{
		if (StageHolder.Instance != null)
		{
			List<Stage> list = new List<Stage>();
			list.AddRange(StageHolder.Instance.WinterStages);
			list.AddRange(StageHolder.Instance.SummerStages);
			list.AddRange(StageHolder.Instance.SpecialStages);
			// Records are keyed by stage name, a space and the K-point, for example
			// "HighscoreDistance" followed by the name and " 120".
			list.RemoveAll((Stage e) => SaveManager.Get("HighscoreDistance" + e.StageName + " " + e.KPoint, 0.0) <= 0.0);
			if (list.Count != 0)
			{
				Stage stage = list[Random.Range(0, list.Count)];
				double recordDistance = SaveManager.Get("HighscoreDistance" + stage.StageName + " " + stage.KPoint, 0.0);
				// The holder is stored as a human player slot index, with -1 returned when it is
				// absent.
				int holderIndex = SaveManager.Get("HighscoreName" + stage.StageName + " " + stage.KPoint, -1);
				GetComponent<Text>().text = $"{TranslationEngine.Instance.Trans["random-record"]}: \n{TranslationEngine.Instance.Trans[stage.StageName]} K-{stage.KPoint} m - {TranslationEngine.Instance.Trans["record-text"].ToLower()}: {recordDistance:F1} m   {"\n" + TranslationEngine.Instance.Trans["record-by"] + " " + SaveManager.Get("Player" + holderIndex + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (holderIndex + 1))}";
			}
		}
	}
}
