/*
 * Puts a customization item's material into the material slot that its type names on this skinned
 * mesh, and ignores items of any other type. A Body item fills slot 3 as well.
 */
using UnityEngine;

public class MaterialSwapper : MonoBehaviour
{
    public CustomizableObjectType Type;

    public void Swap(CustomizableObject item)
    {
        if (item.Type != Type)
            return;

        var renderer = GetComponent<SkinnedMeshRenderer>();
        var mats = renderer.materials;
        mats[Type.MaterialIndex] = item.Material;
        if (Type.name == "Body")
            mats[3] = item.Material;
        renderer.materials = mats;
    }
}
