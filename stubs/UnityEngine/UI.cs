// Stand-in for UnityEngine.UI (Graphic, Image, RawImage, Text, ScrollRect) and
// UnityEngine.EventSystems (the pointer handler interfaces and event data). Nothing is drawn or
// laid out: the components keep their values. In place of Unity's EventSystem, PointerInput sends
// pointer events to the handlers of a given object, as the EventSystem does for the object under
// the pointer; stubs/Player uses it.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of the image shows, kept within 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        [SerializeField]
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    /// <summary>Keeps its content and velocity; does not scroll by itself.</summary>
    public class ScrollRect : MonoBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private Vector2 m_Velocity;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>The pointer in screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>How far the pointer moved since the last event.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Where the pointer went down.</summary>
        public Vector2 pressPosition { get; set; }
    }

    /// <summary>
    /// Sends pointer events to a GameObject, as Unity's EventSystem does to the object under the
    /// pointer: to every handler of that kind on the object or, if it has none, on its nearest
    /// ancestor that has one. Handlers that are behaviours must be active and enabled. The event's
    /// position is Input.mousePosition.
    /// </summary>
    public static class PointerInput
    {
        private static Vector2 pressPosition;

        public static void Down(GameObject target)
        {
            pressPosition = Input.mousePosition;
            Send<IPointerDownHandler>(target, NewEvent(Vector2.zero), (h, e) => h.OnPointerDown(e));
        }

        public static void Up(GameObject target)
        {
            Send<IPointerUpHandler>(target, NewEvent(Vector2.zero), (h, e) => h.OnPointerUp(e));
        }

        public static void Click(GameObject target)
        {
            Send<IPointerClickHandler>(target, NewEvent(Vector2.zero), (h, e) => h.OnPointerClick(e));
        }

        /// <summary>A whole drag by delta pixels: begin drag, drag, end drag.</summary>
        public static void Drag(GameObject target, Vector2 delta)
        {
            PointerEventData data = NewEvent(delta);
            Send<IBeginDragHandler>(target, data, (h, e) => h.OnBeginDrag(e));
            Send<IDragHandler>(target, data, (h, e) => h.OnDrag(e));
            Send<IEndDragHandler>(target, data, (h, e) => h.OnEndDrag(e));
        }

        private static PointerEventData NewEvent(Vector2 delta)
        {
            return new PointerEventData
            {
                position = Input.mousePosition,
                delta = delta,
                pressPosition = pressPosition
            };
        }

        private static void Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                List<T> handlers = Handlers<T>(t.gameObject);
                if (handlers.Count == 0)
                {
                    continue;
                }
                foreach (T handler in handlers)
                {
                    try
                    {
                        call(handler, data);
                    }
                    catch (Exception e)
                    {
                        Messages.LogException(e);
                    }
                }
                return;
            }
        }

        private static List<T> Handlers<T>(GameObject go) where T : class
        {
            var handlers = new List<T>();
            if (!go.activeInHierarchy || go.isAsset)
            {
                return handlers;
            }
            foreach (Component component in go.ComponentList().ToArray())
            {
                T handler = component as T;
                if (handler == null || component.isDestroyed)
                {
                    continue;
                }
                if (component is Behaviour && !((Behaviour)component).isActiveAndEnabled)
                {
                    continue;
                }
                handlers.Add(handler);
            }
            return handlers;
        }
    }
}
