/*
 * Replaces the text with the translation for the realistic or normal tutorial key, each prefixed
 * with "S-". If both flags are set, the normal text wins because it is applied second.
 */
using UnityEngine;
using UnityEngine.UI;

public class RealisticTutorialTexts : MonoBehaviour
{
	public string TextNormal = "tutorial1-text";

	public string Text = "tutorial1-text-realistic";

	private void Awake()
	{
		if (GameManager.RealisticTutorial)
		{
			GetComponent<Text>().text = TranslationEngine.Instance.Trans["S-" + Text];
		}
		if (GameManager.NormalTutorial)
		{
			GetComponent<Text>().text = TranslationEngine.Instance.Trans["S-" + TextNormal];
		}
	}
}
