/*
 * Turns the UI Outline red on mouse hover or navigation select and back to black on exit or
 * deselect, so mouse and controller users get the same highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OutlineChange : MonoBehaviour, IPointerEnterHandler, ISelectHandler, IPointerExitHandler, IDeselectHandler
{
    private Outline outline;
    private PurchasableItem pitem;

    void Start()
    {
        // Event handlers use this cached Outline, so the object needs an Outline component.
        outline = GetComponent<Outline>();
        pitem = GetComponent<PurchasableItem>();
    }

    void Update()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        outline.effectColor = Color.red;
    }

    public void OnSelect(BaseEventData eventData)
    {
        outline.effectColor = Color.red;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        outline.effectColor = Color.black;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        outline.effectColor = Color.black;
    }
}
