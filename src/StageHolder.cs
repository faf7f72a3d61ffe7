using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The hills from Resources/Stages.txt (kind, name key and K-point, one hill a line). One holder is
/// kept across scene loads, so every scene shares the same Stage objects.
/// </summary>
public class StageHolder : MonoBehaviour
{
    public static StageHolder Instance;

    public List<Stage> WinterStages = new List<Stage>();

    public List<Stage> SummerStages = new List<Stage>();

    public List<Stage> SpecialStages = new List<Stage>();

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        foreach (string[] line in Resources.Load<TextAsset>("Stages").text.Split('\n').Select(e => e.Trim().Split('\t')).Where(e => e.Length == 3))
        {
            Stage stage = new Stage { StageName = line[1], KPoint = int.Parse(line[2]), StageImage = Resources.Load<Sprite>($"Stages/{line[1]}") };
            switch (line[0])
            {
                case "Winter":
                    WinterStages.Add(stage);
                    break;
                case "Summer":
                    SummerStages.Add(stage);
                    break;
                case "Special":
                    SpecialStages.Add(stage);
                    break;
            }
        }
    }
}
