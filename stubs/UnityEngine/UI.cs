// Stand-in for Unity's UI, events and event system: plain data with the events that the game's
// scripts listen to. A host delivers pointer events through Engine.Pointer.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        private Material assigned;
        public float fillAmount = 1;

        public Material material
        {
            get => assigned ?? (assigned = new Material(Shader.Find("UI/Default")));
            set => assigned = value;
        }
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        private bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn { get => on; set => ValueEvents.Set(ref on, value, onValueChanged); }
    }

    public class Dropdown : MonoBehaviour
    {
        private int selected;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>
        /// Any number is stored; Unity's Dropdown clamps the value to the index range of its
        /// options.
        /// </summary>
        public int value { get => selected; set => ValueEvents.Set(ref selected, value, onValueChanged); }
    }

    public class Slider : MonoBehaviour
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        /// <summary>
        /// Any number is stored, with no clamping or whole-number rounding, unlike Unity's Slider,
        /// which keeps the value between its minimum and maximum.
        /// </summary>
        public float value { get => current; set => ValueEvents.Set(ref current, value, onValueChanged); }
    }

    internal static class ValueEvents
    {
        // Sets a control's value and raises its event only when the value changes, as Unity does.
        internal static void Set<T>(ref T field, T value, UnityEvent<T> changed)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                changed.Invoke(value);
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
