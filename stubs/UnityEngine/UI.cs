// Stand-in for Unity's engine (UnityEngine.UI): the UI graphics the scripts tint, show and hide.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text;
    }
}
