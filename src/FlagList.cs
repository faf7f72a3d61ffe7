using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The flag sprites from Resources/Flags, loaded once.
/// </summary>
public static class FlagList
{
    static List<Sprite> flags;

    public static List<Sprite> Flags
    {
        get { return flags ?? (flags = Resources.LoadAll<Sprite>("Flags").ToList()); }
    }
}
