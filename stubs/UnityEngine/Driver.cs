// Stand-in for the Unity engine's player loop. Not Unity's API: the host's driver of frames, messages and object lifetimes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Driver
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> s_invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> s_destroyQueue = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int s_frame;

        /// <summary>Forgets every object and all engine state, before a scene loads.</summary>
        public static void Reset()
        {
            s_objects.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            Physics2D.s_contacts.Clear();
            s_frame = 0;
            Input.Reset();
            Screen.width = 1024;
            Screen.height = 768;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Random.seed = 0;
        }

        /// <summary>The objects without a parent that are active.</summary>
        public static GameObject[] Roots() => s_objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray();

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / Time.deltaTime); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>One frame: pending Starts, FixedUpdate, 2D physics, Update, due Invokes, deferred Destroys.</summary>
        public static void Step()
        {
            s_frame++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.m_started && Running(behaviour))
                {
                    behaviour.m_started = true;
                    Send(behaviour, "Start");
                }
            }
            Message("FixedUpdate");
            Physics2D.Step();
            Message("Update");
            while (true)
            {
                int index = s_invokes.FindIndex(p => p.time <= Time.time + 0.0001f);
                if (index < 0)
                {
                    break;
                }
                for (int i = index + 1; i < s_invokes.Count; i++)
                {
                    if (s_invokes[i].time < s_invokes[index].time)
                    {
                        index = i;
                    }
                }
                var due = s_invokes[index];
                s_invokes.RemoveAt(index);
                Send(due.target, due.method);
            }
            foreach (GameObject go in s_destroyQueue.ToList())
            {
                DestroyNow(go);
            }
            s_destroyQueue.Clear();
            Input.EndFrame();
        }

        static void Message(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.m_started && Running(behaviour))
                {
                    Send(behaviour, method);
                }
            }
        }

        static List<MonoBehaviour> Behaviours() => s_objects.SelectMany(o => o.m_components).OfType<MonoBehaviour>().ToList();

        static bool Running(MonoBehaviour behaviour) => behaviour.enabled && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy;

        internal static IEnumerable<T> All<T>() => s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).OfType<T>();

        /// <summary>Calls a message by name, private or public; a one-argument form when an argument is given and one exists.</summary>
        internal static void Send(MonoBehaviour target, string method, object value = null)
        {
            MethodInfo info = Find(target.GetType(), method, value == null ? 0 : 1) ?? (value == null ? null : Find(target.GetType(), method, 0));
            if (info == null)
            {
                return;
            }
            try
            {
                info.Invoke(target, info.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // As Unity does, an exception in a script is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string method, int count)
        {
            if (!s_methods.TryGetValue((type, method, count), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == count);
                }
                s_methods[(type, method, count)] = info;
            }
            return info;
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awake)
            {
                behaviour.m_awake = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.m_onEnableCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.m_onEnableCalled = true;
                Send(behaviour, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour behaviour)
        {
            if (behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour component)
        {
            if (component is MonoBehaviour behaviour && behaviour.m_awake && behaviour.gameObject.activeInHierarchy)
            {
                if (behaviour.enabled)
                {
                    Wake(behaviour);
                }
                else
                {
                    Disable(behaviour);
                }
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy != wasActive)
            {
                Activate(go, !wasActive);
            }
        }

        static void Activate(GameObject go, bool active)
        {
            foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                {
                    Wake(behaviour);
                }
                else
                {
                    Disable(behaviour);
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, active);
                }
            }
        }

        internal static IEnumerable<T> InChildren<T>(GameObject go)
        {
            IEnumerable<T> found = go.m_components.OfType<T>();
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                {
                    found = found.Concat(InChildren<T>(child.gameObject));
                }
            }
            return found;
        }

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.m_children.SelectMany(c => Tree(c.gameObject)));

        static void DestroyNow(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Activate(go, false);
            }
            foreach (GameObject o in Tree(go).ToList())
            {
                foreach (MonoBehaviour behaviour in o.m_components.OfType<MonoBehaviour>().Where(b => b.m_awake))
                {
                    Send(behaviour, "OnDestroy");
                }
                o.m_destroyed = true;
                o.m_components.ForEach(c => c.m_destroyed = true);
                s_objects.Remove(o);
                s_invokes.RemoveAll(p => p.target.gameObject == o);
            }
            go.transform.m_parent?.m_children.Remove(go.transform);
            go.transform.m_parent = null;
        }

        /// <summary>Copies an object, its children and components; references inside the copy point at the copies.</summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                for (Type t = component.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object[] array)
                        {
                            array = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                if ((object)array[i] != null && copies.TryGetValue(array[i], out Object element))
                                {
                                    array[i] = element;
                                }
                            }
                            field.SetValue(component, array);
                        }
                        else if (value is Object reference && copies.TryGetValue(reference, out Object target))
                        {
                            field.SetValue(component, target);
                        }
                    }
                }
            }
            copy.name += "(Clone)";
            copy.m_active = source.m_active;
            if (copy.activeInHierarchy)
            {
                Activate(copy, true);
            }
            return copies[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_active = false };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.m_components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.Clone();
                clone.m_gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.m_awake = behaviour.m_onEnableCalled = behaviour.m_started = false;
                }
                copy.m_components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = Copy(child.gameObject, copies);
                childCopy.m_active = child.gameObject.m_active;
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
