using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The campaign: every hill in StageHolder's order, each passed or not by its saved flag.
/// </summary>
public class CampaignHolder : MonoBehaviour
{
    public static CampaignHolder Instance;

    public List<Stage> CampaignStages
    {
        get { return StageHolder.Instance.WinterStages.Concat(StageHolder.Instance.SummerStages).Concat(StageHolder.Instance.SpecialStages).ToList(); }
    }

    void Awake()
    {
        Instance = this;
    }
}
