using UnityEngine;

public class FullWeekQualification : MonoBehaviour
{
    /// <summary>
    /// True while a full weekend's qualification runs.
    /// </summary>
    public static bool startQualification;
}
