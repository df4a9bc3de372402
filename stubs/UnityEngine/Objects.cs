// Stand-in for Unity's engine (UnityEngine): objects, components and transforms.
using System;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        internal GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class GameObject : Object
    {
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, where a component's name is its GameObject's name, this stub copies
            // the name once here, so renaming one later does not change the other.
            T component = new T { gameObject = this, name = name };
            if (component is UI.Graphic && !(transform is RectTransform)) {
                // UI components require a RectTransform, which replaces the plain Transform.
                transform = new RectTransform { gameObject = this, name = name };
            }
            Engine.Add(component);
            return component;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent { get; private set; }

        /// <summary>
        /// Combines only the parents' positions and local scales; Unity's transforms also apply
        /// parent rotation, which this stub does not model.
        /// </summary>
        public Vector3 position
        {
            get {
                if (parent == null) return localPosition;
                Vector3 p = parent.position, s = parent.localScale;
                return new Vector3(p.x + s.x * localPosition.x, p.y + s.y * localPosition.y, p.z + s.z * localPosition.z);
            }
            set {
                if (parent == null) { localPosition = value; return; }
                Vector3 p = parent.position, s = parent.localScale;
                localPosition = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }

        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            this.parent = parent;
            position = worldPosition;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            Vector3 center = rect.position;
            return Math.Abs(screenPoint.x - center.x) <= rect.sizeDelta.x * rect.localScale.x / 2f
                && Math.Abs(screenPoint.y - center.y) <= rect.sizeDelta.y * rect.localScale.y / 2f;
        }
    }
}
