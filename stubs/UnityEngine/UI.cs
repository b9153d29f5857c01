// Stand-in for Unity's API (not Unity): UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events, only the
// members that the game and its console host call. Nothing is drawn; the host prints what these hold.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        /// <summary>About ten units a character.</summary>
        public float preferredWidth { get { return (text ?? string.Empty).Length * 10f; } }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Finds an Image on the same object; Unity returns the button's targetGraphic as an Image,
        /// which may be on another object or be null.
        /// </summary>
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class CanvasScaler : Behaviour { }
}
