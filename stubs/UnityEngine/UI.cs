// Stand-in for Unity's uGUI (UnityEngine.UI), its event system (UnityEngine.EventSystems), UnityEvent
// (UnityEngine.Events) and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase Copy(Func<Delegate, Delegate> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = listeners.Select(remap).ToList();
            return copy;
        }

        /// <summary>
        /// A listener's exception comes out wrapped in TargetInvocationException, because
        /// DynamicInvoke wraps it. Unity's UnityEvent passes on the listener's own exception.
        /// </summary>
        protected void Raise(params object[] args)
        {
            foreach (var l in listeners.ToList())
                l.DynamicInvoke(args);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() => Raise();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => Raise(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped here, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this)
                current = null;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
                return;
            var data = new BaseEventData(this);
            var old = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            // This stub calls handlers on every component that is not destroyed, even disabled
            // ones. Unity's ExecuteEvents reaches only behaviours that are active and enabled.
            if (old != null)
                foreach (var h in old.GetComponents<IDeselectHandler>())
                    h.OnDeselect(data);
            if (selected != null)
                foreach (var h in selected.GetComponents<ISelectHandler>())
                    h.OnSelect(data);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = Color.black;
    }

    public struct Navigation
    {
        public enum Mode
        {
            None,
            Horizontal,
            Vertical,
            Automatic,
            Explicit
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
    }

    public class Selectable : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;
        public Navigation navigation;

        protected bool hasSelection { get; set; }

        /// <summary>The visual state that the last transition showed.</summary>
        public string SelectionState { get; private set; } = "Normal";

        /// <summary>
        /// Only Selected and Normal are reached, whatever interactable is. Unity's Selectable also
        /// shows a Disabled state.
        /// </summary>
        private void EvaluateAndTransitionToSelectionState(BaseEventData eventData) => SelectionState = hasSelection ? "Selected" : "Normal";

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            EvaluateAndTransitionToSelectionState(eventData);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            EvaluateAndTransitionToSelectionState(eventData);
        }

        // Neighbours in sibling order stand for the layout's up and down.
        public Selectable FindSelectableOnUp() => Sibling(-1);
        public Selectable FindSelectableOnDown() => Sibling(1);

        /// <summary>
        /// navigation is ignored, so selectOnUp and selectOnDown have no effect even in Explicit
        /// mode. Unity returns them in that mode.
        /// </summary>
        Selectable Sibling(int step)
        {
            if (transform.parent == null)
                return null;
            var all = Enumerable.Range(0, transform.parent.childCount).Select(i => transform.parent.GetChild(i).GetComponent<Selectable>()).Where(s => s != null).ToList();
            int i = all.IndexOf(this) + step;
            return i >= 0 && i < all.Count ? all[i] : null;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        private bool m_HasDoneFocusTransition;
        public string text = string.Empty;
        public SubmitEvent onEndEdit = new SubmitEvent();

        public bool isFocused { get; private set; }

        public void ActivateInputField() => isFocused = m_HasDoneFocusTransition = true;

        /// <summary>
        /// onEndEdit is never raised here. Unity's DeactivateInputField sends onEndEdit.
        /// </summary>
        public void DeactivateInputField() => isFocused = false;

        // Selecting a plain input field starts editing.
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        int _value;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => _value;
            set
            {
                value = Math.Max(0, Math.Min(value, options.Count - 1));
                if (value == _value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }

        public void AddOptions(List<OptionData> newOptions) => options.AddRange(newOptions);

        /// <summary>
        /// Does nothing here. Unity's Dropdown copies the chosen option into its caption.
        /// </summary>
        public void RefreshShownValue()
        {
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float _value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => _value;
            set
            {
                value = Math.Max(minValue, Math.Min(maxValue, wholeNumbers ? (float)Math.Round(value) : value));
                if (value == _value)
                    return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName(Engine.activeScene), buildIndex = Engine.activeScene };

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            if (Engine.SceneIndex(sceneName) < 0)
                Debug.Log($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            else
                Engine.RequestScene(Engine.SceneIndex(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.loading = new AsyncOperation { scene = sceneBuildIndex, progress = 0f };
    }
}
