/*
 * Edits saved display names and, for AI entries, their flags. Human names are stored per slot
 * under "Player{i}Name" and AI names under "AI Player{i}Name". A name is accepted only if it
 * clashes with none of the 50 human slots or 75 AI slots, and a missing entry counts as its
 * translated default name. Start copies the selected button's label into this component's Text and
 * InputField. UpdateFieldText captures the current name in inputText, and SetName falls back to
 * that value whenever it rejects an edit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameInput : MonoBehaviour
{
	/// <summary>
	/// For human entries, this is the button being renamed. Its sibling index decides which
	/// "Player{i}Name" slot SetName writes.
	/// </summary>
	[HideInInspector]
	public GameObject selectedButton;

	[System.NonSerialized]
	public Text field;

	public Image FlagImage;

	/// <summary>
	/// This list is only filled in Start when AI is true, and NextFlag indexes into it.
	/// </summary>
	private List<Sprite> flags;

	private string selectedButtonText;

	/// <summary>
	/// This holds the name before editing. SetName restores it on a clash or an empty entry.
	/// </summary>
	public string inputText;

	public Text ErrorText;

	private bool edit;

	/// <summary>
	/// The AI slot number, used in every "AI Player{Index}..." key.
	/// </summary>
	public int Index { get; set; }

	public bool AI { get; set; }

	private void Start()
	{
		if (selectedButton != null)
		{
			selectedButtonText = selectedButton.GetComponentInChildren<Text>().text;
			field = GetComponentInChildren<Text>();
			field.text = selectedButtonText;
			if (GetComponent<InputField>())
			{
				GetComponent<InputField>().text = selectedButtonText;
			}
		}
		if (AI)
		{
			// If this AI slot has no saved flag yet, a random one is stored first, so the read
			// below always sees a stored value.
			flags = FlagList.Flags;
			int savedFlag = SaveManager.Get<int>("AI Player" + Index + "Flag", -1);
			if (savedFlag == -1)
			{
				SaveManager.Set<int>("AI Player" + Index + "Flag", Random.Range(0, FlagList.Flags.Count));
			}
			FlagImage.sprite = flags[SaveManager.Get<int>("AI Player" + Index + "Flag", 0)];
		}
	}

	/// <summary>
	/// Moves the saved AI flag forward one step and wraps around. For example, with 10 flags, index
	/// 9 goes back to 0. The list comes from Start, so this only works on AI entries after Start
	/// has run.
	/// </summary>
	public void NextFlag()
	{
		int savedFlag = SaveManager.Get<int>("AI Player" + Index + "Flag", -1);
		if (savedFlag == -1)
		{
			SaveManager.Set<int>("AI Player" + Index + "Flag", Random.Range(0, FlagList.Flags.Count));
		}
		int flag = SaveManager.Get<int>("AI Player" + Index + "Flag", 0);
		flag++;
		if (flag > flags.Count - 1)
		{
			flag = 0;
		}
		FlagImage.sprite = flags[flag];
		SaveManager.Set<int>("AI Player" + Index + "Flag", flag);
	}

	private void OnDestroy()
	{
	}

	private void OnEnable()
	{
		ErrorText.text = string.Empty;
	}

	/// <summary>
	/// Validates and saves a new name. Human and AI entries take separate paths, and each path
	/// clears the error, checks both name pools, reverts the display on a clash or an empty value,
	/// and otherwise saves and shows the value.
	/// </summary>
	public void SetName(string value)
	{
		ErrorText.text = string.Empty;
		if (!AI)
		{
			int siblingIndex = selectedButton.transform.GetSiblingIndex();
			// If the value equals the current name, the human-name check is skipped, but the
			// AI-name check below still runs.
			for (int i = 0; i < 50; i++)
			{
				if (value == inputText)
				{
					break;
				}
				// Missing entries compare against their default, so typing the translated player
				// word followed by " 6" is rejected even if slot 5 was never renamed.
				if (SaveManager.Get<string>("Player" + i + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (i + 1)) == value)
				{
					ErrorText.text = TranslationEngine.Instance.Trans["inuse-text"];
					if (field != null)
					{
						field.text = inputText;
					}
					if (GetComponent<InputField>())
					{
						GetComponent<InputField>().text = inputText;
					}
					return;
				}
			}
			for (int j = 0; j < 75; j++)
			{
				if (SaveManager.Get<string>("AI Player" + j + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (j + 1)) == value)
				{
					ErrorText.text = TranslationEngine.Instance.Trans["inuse-text"];
					if (field != null)
					{
						field.text = inputText;
					}
					if (GetComponent<InputField>())
					{
						GetComponent<InputField>().text = inputText;
					}
					return;
				}
			}
			selectedButton.GetComponentInChildren<Text>().text = value;
			// An empty value puts the previous name back, and nothing is saved.
			if (string.IsNullOrEmpty(value))
			{
				selectedButton.GetComponentInChildren<Text>().text = inputText;
				if (GetComponent<InputField>())
				{
					GetComponent<InputField>().text = inputText;
				}
			}
			else
			{
				// The slot is the button's position among its siblings, so the row order must
				// match the slot order.
				SaveManager.Set<string>("Player" + siblingIndex + "Name", value ?? (TranslationEngine.Instance.Trans["player-text"] + " " + (siblingIndex + 1)));
				if (field != null)
				{
					field.text = value;
				}
				if (GetComponent<InputField>())
				{
					GetComponent<InputField>().text = value;
				}
			}
			return;
		}
		// For AI entries, every human name is checked, and on a clash the AI's stored name is
		// restored to both the text and the InputField.
		for (int k = 0; k < 50; k++)
		{
			if (SaveManager.Get<string>("Player" + k + "Name", TranslationEngine.Instance.Trans["player-text"] + " " + (k + 1)) == value)
			{
				ErrorText.text = TranslationEngine.Instance.Trans["inuse-text"];
				GetComponentInChildren<Text>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
				if (GetComponent<InputField>())
				{
					GetComponent<InputField>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
				}
				return;
			}
		}
		for (int l = 0; l < 75; l++)
		{
			// This AI slot's own stored name is skipped, so saving an unchanged name is not
			// reported as in use.
			if (l != Index)
			{
				if (SaveManager.Get<string>("AI Player" + l + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (l + 1)) == value)
				{
					ErrorText.text = TranslationEngine.Instance.Trans["inuse-text"];
					GetComponentInChildren<Text>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
					if (GetComponent<InputField>())
					{
						GetComponent<InputField>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
					}
					return;
				}
			}
		}
		if (string.IsNullOrEmpty(value))
		{
			GetComponentInChildren<Text>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
			if (GetComponent<InputField>())
			{
				GetComponent<InputField>().text = SaveManager.Get<string>("AI Player" + Index + "Name", TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1));
			}
			return;
		}
		SaveManager.Set<string>("AI Player" + Index + "Name", value ?? (TranslationEngine.Instance.Trans["ai-player-text"] + " " + (Index + 1)));
		GetComponentInChildren<Text>().text = value;
		if (GetComponent<InputField>())
		{
			GetComponent<InputField>().text = value;
		}
	}

	/// <summary>
	/// Copies the selected button's current label into inputText and into both displays. SetName
	/// relies on inputText holding this value, so this has to run before editing.
	/// </summary>
	public void UpdateFieldText()
	{
		inputText = selectedButton.GetComponentInChildren<Text>().text;
		field = GetComponentInChildren<Text>();
		field.text = inputText;
		if (GetComponent<InputField>())
		{
			GetComponent<InputField>().text = inputText;
		}
	}

	public void OpenKeyboard()
	{
		edit = true;
	}
}
