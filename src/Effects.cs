/*
 * Holds the jumper's effect animators and reads the current hill's kind from StageHolder's lists.
 * Summer is checked before special, and a hill found in neither list counts as winter. An
 * out-of-range StageId makes the list lookup throw.
 */
using UnityEngine;

/// <summary>
/// The jumper's effects, chosen by the kind of the current hill.
/// </summary>
public class Effects : MonoBehaviour
{
    public enum StageType
    {
        Winter,
        Summer,
        Special
    }

    public Animator AnimatorEffects;

    public Animator AnimatorHillEffects;

    public GameObject point;

    public GameObject playerPosition;

    public StageType _stageType
    {
        get
        {
            Stage stage = GameManager.Stages[GameManager.StageId];
            if (StageHolder.Instance.SummerStages.Contains(stage))
                return StageType.Summer;
            if (StageHolder.Instance.SpecialStages.Contains(stage))
                return StageType.Special;
            return StageType.Winter;
        }
    }
}
