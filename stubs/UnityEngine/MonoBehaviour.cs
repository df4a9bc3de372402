// Stand-in for Unity's engine (UnityEngine): scripts, coroutines and the frame loop that the engine runs for them.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    // What the engine does for the scripts; the host (the start, the tests) calls Reset and Frame.
    public static class Engine
    {
        static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Every component in the scene, in the order it was added: what the renderer draws from.
        public static IReadOnlyList<Component> Components => components;

        internal static void Add(Component component)
        {
            components.Add(component);
            if (component is MonoBehaviour script) {
                scripts.Add(script);
            }
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) {
                coroutines.Add(routine);
            }
        }

        // Unloads the scene: a new one starts with no objects and at time 0.
        public static void Reset()
        {
            components.Clear();
            scripts.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            Time.time = 0f;
            Input.mousePosition = default;
        }

        // One frame with the key pressed (and held) in it and the mouse button pressed in it (-1 for none).
        public static void Frame(KeyCode key = KeyCode.None, int mouseButton = -1)
        {
            Input.pressedKey = key;
            Input.pressedMouseButton = mouseButton;
            List<MonoBehaviour> enabled = scripts.FindAll(script => script.enabled);
            foreach (MonoBehaviour script in enabled) {
                if (awoken.Add(script)) {
                    Call(script, "Awake");
                }
            }
            foreach (MonoBehaviour script in enabled) {
                if (started.Add(script)) {
                    Call(script, "Start");
                }
            }
            List<IEnumerator> due = new List<IEnumerator>(coroutines);
            foreach (MonoBehaviour script in enabled) {
                Call(script, "Update");
            }
            foreach (IEnumerator routine in due) {
                if (!routine.MoveNext()) {
                    coroutines.Remove(routine);
                }
            }
            Event.current = new Event { isKey = key != KeyCode.None, keyCode = key };
            foreach (MonoBehaviour script in enabled) {
                Call(script, "OnGUI");
            }
            Event.current = null;
            Time.time += Time.deltaTime;
        }

        static void Call(MonoBehaviour script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            method?.Invoke(script, null);
        }
    }
}
