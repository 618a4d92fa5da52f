// Stand-in for the Unity engine (UnityEngine): objects, components, game objects and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";
        internal bool m_destroyed;

        static bool Alive(Object o) => (object)o != null && !o.m_destroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Only GameObjects are queued for removal in this stub, unlike Unity, where Destroy also
        /// removes a single component or an asset.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                Driver.s_destroyQueue.Add(go);
            }
        }

        public static Object Instantiate(Object original) => Driver.Instantiate(original);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public Renderer renderer => GetComponent<Renderer>();
        public Collider2D collider2D => GetComponent<Collider2D>();

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null) => m_gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Driver.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake, m_onEnableCalled, m_started;

        public void Invoke(string methodName, float time) => Driver.s_invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Driver.s_invokes.RemoveAll(p => p.target == this && p.method == methodName);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Driver.s_objects.Add(this);
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_active = value;
            Driver.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { m_gameObject = this };
            m_components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                Driver.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Driver.InChildren<T>(this).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Driver.InChildren<T>(this).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToList())
            {
                Driver.Send(behaviour, methodName, value);
            }
        }

        /// <summary>
        /// Only an exact name match counts here, unlike Unity, where a name containing '/' is
        /// treated as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Driver.s_objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Driver.s_objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Position only adds the parents' offsets in this stub, unlike Unity, where world
            // position also applies each parent's rotation and scale.
            get => (m_parent == null ? Vector3.zero : m_parent.position) + localPosition;
            set => localPosition = value - (m_parent == null ? Vector3.zero : m_parent.position);
        }

        public Transform parent
        {
            get => m_parent;
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 kept = position;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
                position = kept;
                Driver.HierarchyChanged(gameObject, was);
            }
        }

        public void Translate(Vector3 translation)
        {
            // The move is applied along world axes here, unlike Unity, whose default Translate
            // moves along the object's own rotated axes.
            localPosition += translation;
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored in this stub, unlike Unity, which adds the required component
        /// automatically when this one is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
