using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One button for each count of hills in the inspector list, cloned from the prefab under this object.
/// </summary>
public class CountButtonSpawner : MonoBehaviour
{
    public GameObject ButtonPrefab;

    public List<int> Counts = new List<int>();

    public List<CountButton> Buttons = new List<CountButton>();

    void Awake()
    {
        foreach (int count in Counts)
        {
            GameObject button = Instantiate(ButtonPrefab, transform);
            button.GetComponent<CountButton>().Matches = count;
            Buttons.Add(button.GetComponent<CountButton>());
        }
    }
}
