using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Steps through one part type's items for the chosen slot and dresses the preview jumper.
/// </summary>
public class SelectEquipmentPart : MonoBehaviour
{
    public CustomizableObjectType Type;

    public GameObject Preview;

    public int Index { get; set; }

    public void NextItem()
    {
        List<CustomizableObject> items = CustomizableObject.Items.Where(e => e.Type == Type).ToList();
        // For example, the third slot's body is saved under Player2Body.
        int item = SaveManager.Get("Player" + Index + Type.name, 0);
        item++;
        if (item > items.Count - 1)
        {
            item = 0;
        }
        SaveManager.Set("Player" + Index + Type.name, item);

        foreach (MaterialSwapper swapper in Preview.GetComponentsInChildren<MaterialSwapper>())
        {
            swapper.Swap(items[item]);
        }
    }
}
