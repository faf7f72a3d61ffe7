using System.Collections;
using UnityEngine;

public class RecordCheck : MonoBehaviour
{
	[SerializeField]
	private GameObject winPopup;

	[SerializeField]
	private CanvasManager canvas;

	private double recordF;

	private PlayerController playerController;

	public bool canNewRecord;

	private void Start()
	{
		canvas = Object.FindObjectOfType(typeof(CanvasManager)) as CanvasManager;
		playerController = Object.FindObjectOfType<PlayerController>();
		winPopup = canvas.winPopup;
		recordF = SaveManager.Get("HighscoreDistance" + GameManager.Stages[GameManager.StageId].StageName + " " + GameManager.Stages[GameManager.StageId].KPoint, 0.0);
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		// Records are ignored in tutorials and training.
		if (!GameManager.NormalTutorial && !GameManager.RealisticTutorial && !GameManager.Training)
		{
			// Respawn re-reads the saved record and rearms the check for the next jump.
			if (((Component)col).tag == "Respawn")
			{
				recordF = SaveManager.Get("HighscoreDistance" + GameManager.Stages[GameManager.StageId].StageName + " " + GameManager.Stages[GameManager.StageId].KPoint, 0.0);
				canNewRecord = false;
			}
			// canNewRecord stops repeated Finish triggers from starting more checks in the same
			// jump.
			if (((Component)col).tag == "Finish" && !canNewRecord)
			{
				((MonoBehaviour)this).StartCoroutine(checkRecord());
			}
		}
	}

	private IEnumerator checkRecord()
	{
		canNewRecord = true;
		// Waits a second so the final distance and landing state are settled.
		yield return new WaitForSeconds(1f);
		if ((double)playerController.finalDistance > recordF && PlayerController.Instance.ActualState == PlayerController.State.Landing)
		{
			winPopup.SetActive(true);
		}
		// The popup stays three seconds and is hidden even if it was never shown.
		yield return new WaitForSeconds(3f);
		winPopup.SetActive(false);
	}
}
