// Stand-in for UnityEngine.UI: Graphic, Image, Text, Selectable and Button as plain state that `show` prints.
using System;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Nothing is drawn. Image, Text and Button only keep their fields, and Describe turns them
    /// into one line for show, noting colour only when it is not white. onClick fires only through
    /// Click or OnPointerClick, and only while the button is clickable.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        // " color r,g,b,a" when the colour is not white, else "".
        internal static string ColorNote(Color c)
        {
            if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
            return string.Format(CultureInfo.InvariantCulture, " color {0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override string Describe()
        {
            string s = "sprite " + (sprite != null ? sprite.name : "none");
            if (m_FillAmount < 1) s += " fill " + m_FillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            return s + ColorNote(color);
        }
    }

    public class Text : Graphic
    {
        public string text = "";

        public override string Describe()
        {
            return "text \"" + (text ?? "").Replace("\n", "\\n") + "\"";
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        // Enabled, interactable and its object active in the hierarchy.
        public bool IsClickable()
        {
            return this != null && enabled && interactable && gameObject.activeInHierarchy;
        }

        // A click, as the console player's `click` gives it; nothing while not clickable.
        public void Click()
        {
            if (IsClickable()) onClick.Invoke();
        }

        public void OnPointerClick(PointerEventData eventData) { Click(); }

        public override string Describe()
        {
            return IsClickable() ? "button" : "button disabled";
        }
    }
}
