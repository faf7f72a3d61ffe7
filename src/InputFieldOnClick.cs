/*
 * Keeps the input field from starting to edit just because it is selected, and stops editing when
 * UI submit comes from a joystick. OnSelect and OnDeselect skip the base versions. Instead they
 * set Selectable's private selection flag by reflection and re-run its transition, so highlighting
 * still follows navigation.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class InputFieldOnClick : InputField
{
  public void Update()
  {
    // Checked every frame across all Rewired players; if any player's current "UISubmit" source is
    // a joystick, editing ends.
    if (ReInput.players.Players.Any(e => e.IsCurrentInputSource("UISubmit", ControllerType.Joystick)))
    {
      DeactivateInputField();
    }
  }

  public override void OnSelect(BaseEventData eventData)
  {
    typeof(Selectable).GetProperty("hasSelection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GetComponent<InputField>(), true, null);
    typeof(Selectable).GetMethod("EvaluateAndTransitionToSelectionState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GetComponent<InputField>(), new object[] { eventData });
  }

  public override void OnDeselect(BaseEventData eventData)
  {
    DeactivateInputField();
    typeof(Selectable).GetProperty("hasSelection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GetComponent<InputField>(), false, null);
    typeof(InputField).GetField("m_HasDoneFocusTransition", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GetComponent<InputField>(), false);
    typeof(Selectable).GetMethod("EvaluateAndTransitionToSelectionState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GetComponent<InputField>(), new object[] { eventData });
  }
}
