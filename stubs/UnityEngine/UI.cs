// Stand-in for UnityEngine.UI (Unity's UI components): plain state; a Text reports each text set to the host.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public string text
        {
            get => m_Text;
            set { m_Text = value; UnityHost.TextSet?.Invoke(gameObject.name, value); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Changing minValue or maxValue leaves value as it is, unlike Unity, which clamps value
        /// again to the new range.
        /// </summary>
        public float minValue, maxValue = 1;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
