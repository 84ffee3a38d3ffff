// Stand-in for the Unity engine's UI (uGUI): not Unity, only the members the game's scripts call.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Image : MonoBehaviour
    {
        float m_FillAmount = 1f;

        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }

        // Kept within 0..1, as in Unity.
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
