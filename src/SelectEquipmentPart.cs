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

    private int index;

    /// <summary>
    /// The chosen slot; its saved item of this part goes on the preview.
    /// </summary>
    public int Index
    {
        get { return index; }
        set
        {
            index = value;
            Dress(SaveManager.Get("Player" + index + Type.name, 0));
        }
    }

    public void NextItem()
    {
        // For example, the third slot's body is saved under Player2Body.
        int item = SaveManager.Get("Player" + Index + Type.name, 0);
        item++;
        if (item > CustomizableObject.Items.Count(e => e.Type == Type) - 1)
        {
            item = 0;
        }
        SaveManager.Set("Player" + Index + Type.name, item);
        Dress(item);
    }

    void Dress(int item)
    {
        List<CustomizableObject> items = CustomizableObject.Items.Where(e => e.Type == Type).ToList();
        foreach (MaterialSwapper swapper in Preview.GetComponentsInChildren<MaterialSwapper>())
        {
            swapper.Swap(items[item]);
        }
    }
}
