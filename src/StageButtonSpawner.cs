using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One button a hill, in winter, summer, special order, cloned from the prefab under this object.
/// </summary>
public class StageButtonSpawner : MonoBehaviour
{
    public GameObject ButtonPrefab;

    public List<StageButton> Buttons = new List<StageButton>();

    void Awake()
    {
        List<Stage> all = new List<Stage>();
        all.AddRange(StageHolder.Instance.WinterStages);
        all.AddRange(StageHolder.Instance.SummerStages);
        all.AddRange(StageHolder.Instance.SpecialStages);

        foreach (Stage stage in all)
        {
            GameObject button = Instantiate(ButtonPrefab, transform);
            button.GetComponent<StageButton>().Stage = stage;
            RecordPanel recordPanel = button.GetComponentInChildren<RecordPanel>();
            if (recordPanel != null)
                recordPanel.Stage = stage;
            Buttons.Add(button.GetComponent<StageButton>());
        }
    }
}
