// Stand-in for Unity's engine (UnityEngine): what the scripts set for the renderer to draw.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public enum FilterMode { Point = 0, Trilinear = 2 }

    public class Texture : Object
    {
        public FilterMode filterMode;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Canvas : Behaviour
    {
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5f;

        // An orthographic camera looking down the z axis from its transform's position, filling the screen.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float worldUnitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(
                center.x + (position.x - Screen.width / 2f) * worldUnitsPerPixel,
                center.y + (position.y - Screen.height / 2f) * worldUnitsPerPixel,
                center.z + position.z);
        }
    }
}
