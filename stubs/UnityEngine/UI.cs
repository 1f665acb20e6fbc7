// Stand-in for the Unity engine's UnityEngine.UI widgets: Text, Image, InputField (Unity cannot run here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : UIBehaviour
    {
        public string text = string.Empty;
        public Font font;
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;

        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }
    }

    public class InputField : UIBehaviour
    {
        public string text = string.Empty;
    }
}
