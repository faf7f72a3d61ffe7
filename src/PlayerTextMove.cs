/*
 * Runs a timed start signal. On each enable it plays the signaller animation, shows the "get
 * ready" text, switches to the "go" text after TextChangeTime seconds, and deactivates itself
 * after Time seconds, which is 2 and 3 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTextMove : MonoBehaviour
{
	public float Time = 3f;

	public float TextChangeTime = 2f;

	private void OnEnable()
	{
		GetComponentInChildren<Animator>().Play("SignallerAnim");
		GetComponent<Text>().text = TranslationEngine.Instance.Trans["get-ready-text"];
		// The method names are passed as strings, so renaming SetOff or SetText would silently
		// stop these calls.
		Invoke("SetOff", Time);
		Invoke("SetText", TextChangeTime);
	}

	private void SetOff()
	{
		gameObject.SetActive(false);
	}

	private void SetText()
	{
		GetComponent<Text>().text = TranslationEngine.Instance.Trans["go-text"];
	}
}
