// Part of the stand-in for the Unity engine: UnityEngine.EventSystems and UnityEngine.UI (no drawing; components keep their values).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>The scene's event system (no raycasting here: the host delivers pointer events itself).</summary>
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas: colour and rect.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.m_Size;
        }
    }

    /// <summary>An on/off switch.</summary>
    public class Toggle : MonoBehaviour
    {
        public bool isOn { get; set; }
    }

    /// <summary>A single-line text field.</summary>
    public class InputField : MonoBehaviour
    {
        private string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = (value ?? "").Replace("\n", "").Replace("\t", ""); } }
    }

    public class Scrollbar : MonoBehaviour { }

    /// <summary>A scroll view: keeps its settings.</summary>
    public class ScrollRect : MonoBehaviour
    {
        public float horizontalScrollbarSpacing { get; set; }
    }
}
