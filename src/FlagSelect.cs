using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chosen slot's flag and steps to the next one, saved under "Player" + Index + "Flag".
/// </summary>
public class FlagSelect : MonoBehaviour
{
    public Image FlagImage;

    private int index;

    public int Index
    {
        get { return index; }
        set
        {
            index = value;
            FlagImage.sprite = FlagList.Flags[SaveManager.Get("Player" + index + "Flag", 0)];
        }
    }

    /// <summary>
    /// Wraps to 0 past the last flag, as the AI rows do.
    /// </summary>
    public void NextFlag()
    {
        int flag = SaveManager.Get("Player" + index + "Flag", 0);
        flag++;
        if (flag > FlagList.Flags.Count - 1)
        {
            flag = 0;
        }
        SaveManager.Set("Player" + index + "Flag", flag);
        FlagImage.sprite = FlagList.Flags[flag];
    }
}
