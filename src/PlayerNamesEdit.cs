/*
 * Builds and refreshes a list of name rows. Start instantiates Count copies of the row prefab
 * under this object, gives each PlayerNameInput its slot index and AI mode, and fills the labels
 * from the saved names or their translated defaults. OnEnable reloads those labels from the saved
 * data whenever the panel is shown again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNamesEdit : MonoBehaviour
{
	public GameObject uiElement;

	public GameObject consoleElement;

	/// <summary>
	/// Sets how many rows are created. It should stay within the 50 human or 75 AI slots that the
	/// name checks scan.
	/// </summary>
	public int Count = 50;

	private Text elementText;

	public bool AI;

	public GameObject input;

	public JumpingStyle style;

	private void Start()
	{
		for (int i = 0; i < Count; i++)
		{
			// The child index doubles as the slot number, both here and in PlayerNameInput's
			// sibling-index lookup, so this object should hold no other children.
			GameObject element = Instantiate(uiElement, transform);
			elementText = element.GetComponentInChildren<Text>();
			if (element.GetComponentInChildren<PlayerNameInput>() != null)
			{
				element.GetComponentInChildren<PlayerNameInput>().Index = i;
				element.GetComponentInChildren<PlayerNameInput>().AI = AI;
				if (AI)
				{
					element.GetComponentInChildren<PlayerNameInput>().GetComponentInChildren<Text>().text = SaveManager.Get<string>("AI Player" + i + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (i + 1));
					if (element.GetComponentInChildren<InputField>())
					{
						element.GetComponentInChildren<InputField>().text = SaveManager.Get<string>("AI Player" + i + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (i + 1));
					}
				}
			}
		}
		if (!AI)
		{
			// Human rows are labelled after creation by walking every child. For example, child 0
			// shows "Player0Name", or the translated player word followed by " 1".
			for (int j = 0; j < transform.childCount; j++)
			{
				transform.GetChild(j).GetComponentInChildren<Text>().text = SaveManager.Get<string>("Player" + j + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (j + 1));
			}
		}
	}

	/// <summary>
	/// On the first activation, OnEnable runs before Start, so there are no children yet and these
	/// loops do nothing.
	/// </summary>
	private void OnEnable()
	{
		if (!AI)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).GetComponentInChildren<Text>().text = SaveManager.Get<string>("Player" + i + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (i + 1));
			}
			return;
		}
		for (int j = 0; j < transform.childCount; j++)
		{
			Transform child = transform.GetChild(j);
			child.GetComponentInChildren<PlayerNameInput>().GetComponentInChildren<Text>().text = SaveManager.Get<string>("AI Player" + j + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (j + 1));
			if (child.GetComponentInChildren<InputField>())
			{
				child.GetComponentInChildren<InputField>().text = SaveManager.Get<string>("AI Player" + j + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (j + 1));
			}
		}
	}
}
