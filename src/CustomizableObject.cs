/*
 * Builds the outfit catalog once from a text resource and caches it in a static list. Each line
 * makes one shared CustomizableObjectType, and each further column on that line becomes an item of
 * that type. SelectEquipmentPart filters this list by type and indexes it with saved numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One outfit item. Items come from Resources/Equipment.txt: a part type, its material slot, then
/// its items, tab-separated.
/// </summary>
public class CustomizableObject : ScriptableObject
{
    static List<CustomizableObject> items;

    public CustomizableObjectType Type;

    public Material Material;

    public static List<CustomizableObject> Items
    {
        get
        {
            if (items == null)
            {
                items = new List<CustomizableObject>();
                // Lines with fewer than three columns have a type but no item, so they are
                // dropped. For example, "Body\t0\tRed\tBlue" gives two items that share one Body
                // type with MaterialIndex 0.
                foreach (string[] line in Resources.Load<TextAsset>("Equipment").text.Split('\n').Select(e => e.Trim().Split('\t')).Where(e => e.Length > 2))
                {
                    CustomizableObjectType type = CreateInstance<CustomizableObjectType>();
                    type.name = line[0];
                    type.MaterialIndex = int.Parse(line[1]);
                    foreach (string item in line.Skip(2))
                    {
                        CustomizableObject customizableObject = CreateInstance<CustomizableObject>();
                        customizableObject.name = item;
                        customizableObject.Type = type;
                        customizableObject.Material = new Material(item);
                        items.Add(customizableObject);
                    }
                }
            }
            return items;
        }
    }
}
