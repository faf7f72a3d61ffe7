/*
 * Connects one player slot button in the setup menu to the shared name input, jumping-style, flag
 * and equipment editors. It points each editor at this slot, using either the button object or its
 * sibling index, and stores the chosen style under a per-slot key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerConfigButton: MonoBehaviour
{
    [SerializeField]
    private GameObject inputField;
    [SerializeField]
    private GameObject buttonField;
    [SerializeField]
    private JumpingStyle jumpStyle;
    [SerializeField]
    private FlagSelect flagSelect;
    [SerializeField]
    private SelectEquipmentPart[] equipmentParts;

    public string playerName;
    public string playerStyleKey;
    public JumpingStyle.Style playerStyle;
    /// <summary>
    /// A static callback shared by all slots, invoked after the jumping-style editor is pointed at
    /// a new player so listeners can refresh their fields.
    /// </summary>
    public static InitializeFields initializer;
    public delegate void InitializeFields();

    void Start()
    {
        // The key comes from the button's position among its siblings, so the third child uses
        // "Player2Style". Reordering the buttons changes which saved style they read.
        playerStyleKey = "Player" + transform.GetSiblingIndex() + "Style";
        buttonField.SetActive(false);
    }

    /// <summary>
    /// Both the input field and the button field have their PlayerNameInput retargeted to this
    /// button and refreshed.
    /// </summary>
    public void SetInputField()
    {
        inputField.GetComponentInChildren<PlayerNameInput>().selectedButton = gameObject;
        inputField.GetComponentInChildren<PlayerNameInput>().UpdateFieldText();

        buttonField.GetComponentInChildren<PlayerNameInput>().selectedButton = gameObject;
        buttonField.GetComponentInChildren<PlayerNameInput>().UpdateFieldText();
    }

    public void SetJumpStyle()
    {
        jumpStyle.currentPlayer = gameObject.GetComponent<PlayerConfigButton>();
        // Runs only when some code has subscribed to the callback.
        if (initializer != null)
            initializer.Invoke();
    }

    public void SetFlagSelect()
    {
        flagSelect.Index = transform.GetSiblingIndex();
    }

    public void SetEquipmentSelect()
    {
        foreach (SelectEquipmentPart part in equipmentParts)
        {
            part.Index = transform.GetSiblingIndex();
        }
    }

    public void SavePlayerStyle(JumpingStyle.Style style)
    {
        // The style is stored as its integer enum value under this slot's key.
        SaveManager.Set(playerStyleKey, (int)style);
    }
}
