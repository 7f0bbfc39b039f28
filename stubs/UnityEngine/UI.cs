// Stand-in for the Unity engine: UnityEngine.UI (graphics, text, selectables, button, slider, scroll rect,
// raycaster, canvas scaler). Nothing is drawn; they keep the state the game sets, and buttons run their listeners.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>Pointer state as Unity's Selectable keeps it; DoStateTransition is where the visuals would change.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] bool m_Interactable = true;
        bool isPointerInside, isPointerDown;

        public bool interactable
        {
            get => m_Interactable;
            set { m_Interactable = value; Evaluate(); }
        }

        /// <summary>
        /// Only the interactable flag counts in this stub, unlike Unity, where a parent CanvasGroup
        /// can also block interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed
            : isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        void Evaluate()
        {
            if (IsActive()) DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isPointerDown = true;
            Evaluate();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            Evaluate();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            Evaluate();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            Evaluate();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Any pointer button clicks here because eventData is ignored, unlike Unity, where Button
        /// and Selectable react to the left button only.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; a change is reported to onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal = true;
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public float referencePixelsPerUnit = 100f;
    }
}
