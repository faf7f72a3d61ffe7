using UnityEngine;

/// <summary>
/// A part of the outfit and the renderer's material slot it dresses.
/// </summary>
public class CustomizableObjectType : ScriptableObject
{
    public int MaterialIndex;
}
