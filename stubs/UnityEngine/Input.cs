// Stand-in for Unity's engine (UnityEngine): each frame's input, time and the data folder.
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        internal static KeyCode pressedKey;
        internal static int pressedMouseButton = -1;

        // Set by the host: the mouse's position on the screen, in pixels from the bottom left corner.
        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown => pressedKey != KeyCode.None || pressedMouseButton >= 0;

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == pressedKey;

        public static bool GetKey(KeyCode key) => GetKeyDown(key);

        public static bool GetMouseButtonDown(int button) => button == pressedMouseButton;
    }

    public class Event
    {
        public static Event current;

        public bool isKey;
        public KeyCode keyCode;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60f;
    }

    public static class Application
    {
        // The data folder: the current directory unless the host points it elsewhere.
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
    }
}
