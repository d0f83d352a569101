// Stand-in for UnityEngine.UI (Button with its ColorBlock, Slider, Image), UnityEngine.Events (UnityEvent)
// and UnityEngine.EventSystems (EventSystem): plain values, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    public class Button : Behaviour
    {
        public ColorBlock colors;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Nothing is drawn, so no pointer is ever over a UI element.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
