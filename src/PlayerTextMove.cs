using UnityEngine;
using UnityEngine.UI;

public class PlayerTextMove : MonoBehaviour
{
	public float Time = 3f;

	public float TextChangeTime = 2f;

	private void OnEnable()
	{
		((Component)this).GetComponentInChildren<Animator>().Play("SignallerAnim");
		((Component)this).GetComponent<Text>().text = TranslationEngine.Instance.Trans["get-ready-text"];
		((MonoBehaviour)this).Invoke("SetOff", Time);
		((MonoBehaviour)this).Invoke("SetText", TextChangeTime);
	}

	private void SetOff()
	{
		((Component)this).gameObject.SetActive(false);
	}

	private void SetText()
	{
		((Component)this).GetComponent<Text>().text = TranslationEngine.Instance.Trans["go-text"];
	}
}
