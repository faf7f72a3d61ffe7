/*
 * Holds Inspector references to a popup's message text and close button, with no behaviour of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlinePopup : MonoBehaviour
{
    public Text Text;
    public Button CloseButton;
}
