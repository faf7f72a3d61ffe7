using UnityEngine;

/// <summary>
/// One hill. Its play count and campaign flag are kept in the save file under the hill's name and
/// K-point.
/// </summary>
public class Stage
{
    public string StageName;

    public int KPoint;

    public Sprite StageImage;

    public int Played
    {
        get { return SaveManager.Get("Played" + StageName + " " + KPoint, 0); }
        set { SaveManager.Set("Played" + StageName + " " + KPoint, value); }
    }

    public bool Passed
    {
        get { return SaveManager.Get("Passed" + StageName + " " + KPoint, false); }
    }
}
