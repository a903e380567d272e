// Stand-in for the Unity engine (not Unity itself): objects, game objects and components, with
// just what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null and converts to false, as in Unity.
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static GameObject Instantiate(GameObject original) => original.Copy(original.name + "(Clone)");

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                gameObject.MarkDestroyed();
            }
            else if (obj is Component component)
            {
                component.gameObject.m_Components.Remove(component);
                component.m_Destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.s_Objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            // Only one Rigidbody2D may sit on an object; Unity answers a second with null.
            if (type == typeof(Rigidbody2D) && GetComponent<Rigidbody2D>())
            {
                return null;
            }

            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            m_Components.Add(component);
            if (component is UI.Graphic && !(transform is RectTransform))
            {
                // A UI object's transform becomes its RectTransform.
                var rect = new RectTransform { gameObject = this };
                rect.TakeOver(transform);
                m_Components[m_Components.IndexOf(transform)] = rect;
                transform = rect;
            }

            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.s_Behaviours.Add(behaviour);
            }

            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        /// <summary>
        /// Calls the named method, private ones too, on each component that declares it (the most
        /// derived declaration), with the value when the method takes one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in m_Components.ToList().Where(c => c))
            {
                EngineLoop.Call(component, methodName, value);
            }
        }

        /// <summary>
        /// Copies this object with its children and its components' serialized fields, as
        /// Instantiate does.
        /// </summary>
        internal GameObject Copy(string copyName)
        {
            var copy = new GameObject(copyName) { tag = tag, activeSelf = activeSelf };
            foreach (var component in m_Components.Where(c => !(c is Transform)))
            {
                var added = copy.AddComponent(component.GetType());
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            field.SetValue(added, field.GetValue(component));
                        }
                    }
                }
            }

            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Transform child in transform)
            {
                child.gameObject.Copy(child.name).transform.SetParent(copy.transform, false);
            }

            return copy;
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            foreach (var component in m_Components)
            {
                component.m_Destroyed = true;
            }

            foreach (Transform child in transform)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
