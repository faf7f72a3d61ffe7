/*
 * Watches for a new hill record outside the tutorials and training. A "Respawn" trigger reloads
 * the stored record and re-arms the check, and a "Finish" trigger starts checkRecord. After 1
 * second, checkRecord shows the win popup if the final distance beats the record and the player is
 * in the Landing state, and it hides the popup 3 seconds later.
 */
using System.Collections;
using UnityEngine;

public class RecordCheck : MonoBehaviour
{
	[SerializeField]
	private GameObject winPopup;

	[SerializeField]
	private CanvasManager canvas;

	private double recordDistance;

	private PlayerController playerController;

	public bool canNewRecord;

	private void Start()
	{
		canvas = FindObjectOfType<CanvasManager>();
		playerController = FindObjectOfType<PlayerController>();
		winPopup = canvas.winPopup;
		// The record is keyed by the current stage's name and K-point and defaults to 0.0, so any
		// positive distance beats an unset record.
		recordDistance = SaveManager.Get("HighscoreDistance" + GameManager.Stages[GameManager.StageId].StageName + " " + GameManager.Stages[GameManager.StageId].KPoint, 0.0);
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (!GameManager.NormalTutorial && !GameManager.RealisticTutorial && !GameManager.Training)
		{
			if (col.tag == "Respawn")
			{
				recordDistance = SaveManager.Get("HighscoreDistance" + GameManager.Stages[GameManager.StageId].StageName + " " + GameManager.Stages[GameManager.StageId].KPoint, 0.0);
				canNewRecord = false;
			}
			// canNewRecord is set true at the start of checkRecord, so repeated Finish contacts
			// start no further checks until the next Respawn.
			if (col.tag == "Finish" && !canNewRecord)
			{
				StartCoroutine(checkRecord());
			}
		}
	}

	private IEnumerator checkRecord()
	{
		canNewRecord = true;
		yield return new WaitForSeconds(1f);
		if (playerController.finalDistance > recordDistance && PlayerController.Instance.ActualState == PlayerController.State.Landing)
		{
			winPopup.SetActive(true);
		}
		yield return new WaitForSeconds(3f);
		// The popup is hidden here whether or not it was shown.
		winPopup.SetActive(false);
	}
}
