// Stand-in for Unity's UI (UnityEngine.UI, EventSystems, Events, Canvas): components keep their state;
// a Button's onClick runs its listeners when the host clicks it. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, MiddleCenter, LowerCenter }
    public sealed class Canvas : Behaviour { public RenderMode renderMode { get; set; } }
    public sealed class CanvasGroup : Component { public float alpha { get; set; } = 1; }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public class EventSystem : UIBehaviour {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        public GameObject currentSelectedGameObject { get; set; }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    public struct SpriteState {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }
    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public virtual void OnPointerDown(PointerEventData eventData) { }
    }
    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        internal override object CloneComponent() {
            var copy = (Button)base.CloneComponent();
            typeof(Button).GetField("<onClick>k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(copy, new ButtonClickedEvent());
            return copy;
        }
    }
    public class Slider : Selectable { public virtual float value { get; set; } }
    public abstract class Graphic : UIBehaviour {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /// <summary>
        /// Image and Text inherit this empty body in this stub, so SetNativeSize on an Image leaves
        /// its size as it was, unlike Unity, where an Image resizes its rect to its sprite's native
        /// size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic {
        public float fillAmount { get; set; } = 1;
        public Sprite sprite { get; set; }
    }
    public class Text : MaskableGraphic {
        public TextAnchor alignment { get; set; }
        public Font font { get; set; }
        public virtual string text { get; set; } = "";
    }
    public class LayoutElement : UIBehaviour { public virtual float preferredWidth { get; set; } }
    public abstract class LayoutGroup : UIBehaviour { public RectOffset padding { get; set; } = new RectOffset(); }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
