using UnityEngine;
using UnityEngine.UI;

public class NextHillText : MonoBehaviour
{
    /// <summary>
    /// Shows the name and K-point of the stage after the current one, or empty text on the last
    /// stage.
    /// </summary>
    void OnEnable()
    {
        int i = GameManager.StageId;
        i++;
        // Example: with 3 stages and StageId 2, i becomes 3, so the text is cleared.
        if (i >= GameManager.Stages.Count)
        {
            GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GetComponent<Text>().text = TranslationEngine.Instance.Trans["next-hill-text"] + ": " + TranslationEngine.Instance.Trans[GameManager.Stages[i].StageName] + " K-" + GameManager.Stages[i].KPoint;
        }
    }
}
