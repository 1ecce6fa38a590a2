// Stands in for part of the Unity engine: the UI widgets (UnityEngine.UI). They hold their state;
// nothing is drawn. A tap reaches a Button through OnPointerClick, as in Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public Font font;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        // Also false when a CanvasGroup above it is not interactable.
        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            // The walk always goes up to the root; Unity stops at a CanvasGroup whose
            // ignoreParentGroups is set, which this stub does not read.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The event data is ignored here, so any pointer button invokes onClick; Unity's Button
        /// reacts only to the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    // The value stays between minValue and maxValue.
    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        public float spacing;
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
