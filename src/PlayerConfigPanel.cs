/*
 * Holds references to the scroll view and configuration sections, hidden from the Inspector, so
 * other code has to assign them.
 */
using UnityEngine;

public class PlayerConfigPanel : MonoBehaviour
{
    [HideInInspector]
    public GameObject scrollsViewsSection;
    [HideInInspector]
    public GameObject configurationSection;
}
