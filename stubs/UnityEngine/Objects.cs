// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = (object)x == null || x.destroyed;
            bool yn = (object)y == null || y.destroyed;
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Destruction here is immediate, with OnDestroy run at once; Unity defers it to the end of
        /// the current frame and sends OnDisable before OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Transform t = go.transform;
                if (t.m_parent != null)
                {
                    t.m_parent.children.Remove(t);
                }
                else
                {
                    Engine.roots.Remove(go);
                }
                DestroyTree(go);
            }
            else
            {
                // Unity refuses to destroy a Transform and logs an error; this stub removes it
                // like any other component.
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
            Engine.Prune();
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken)
            {
                Engine.Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Clone(src, null);
            copy.template = false;
            copy.transform.SetParent(parent, false);
            if (original is GameObject)
            {
                return (T)(Object)copy;
            }
            return (T)(Object)copy.components[src.components.IndexOf((Component)(Object)original)];
        }

        static GameObject Clone(GameObject src, GameObject parent)
        {
            // The clone keeps the source's name, where Unity appends "(Clone)" to it.
            GameObject go = new GameObject(src.name);
            if (parent == null)
            {
                go.template = true;
                Engine.roots.Remove(go);
            }
            else
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.m_active = src.m_active;
            go.tag = src.tag;
            go.layer = src.layer;
            for (int i = 0; i < src.components.Count; i++)
            {
                Component c = src.components[i];
                Component n = i > 0 ? go.AddComponent(c.GetType()) : c is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only value-type and string fields are copied, so lists, arrays and
                        // object references keep the new component's own values; Unity copies all
                        // serialized fields and remaps references within the copied hierarchy.
                        if (f.FieldType.IsValueType || f.FieldType == typeof(string))
                        {
                            f.SetValue(n, f.GetValue(c));
                        }
                    }
                }
            }
            foreach (Transform child in src.transform.children)
            {
                Clone(child.gameObject, go);
            }
            return go;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.Scene())
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool template;

        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_active = value;
            if (value)
            {
                Engine.Awaken(this);
            }
            else
            {
                Engine.Prune();
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy && Engine.InScene(this))
            {
                c.awoken = true;
                Engine.Call(c, "Awake");
            }
            return c;
        }

        void ReplaceTransform(Transform rt)
        {
            Transform old = transform;
            rt.gameObject = this;
            rt.m_parent = old.m_parent;
            rt.localPosition = old.localPosition;
            rt.localScale = old.localScale;
            rt.localEulerAngles = old.localEulerAngles;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children)
            {
                child.m_parent = rt;
            }
            if (old.m_parent != null)
            {
                old.m_parent.children[old.m_parent.children.IndexOf(old)] = rt;
            }
            components[0] = rt;
            transform = rt;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Engine.roots.ToArray())
                {
                    if (root.name == parts[0] && root.activeSelf)
                    {
                        Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (Component c in Engine.Scene())
            {
                if (c is Transform && c.gameObject.name == name)
                {
                    return c.gameObject;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            // Unlike Unity, which sends no messages to inactive objects, this stub delivers them
            // whatever the object's active state.
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo one = Engine.Method(c.GetType(), methodName, 1);
                MethodInfo m = one ?? Engine.Method(c.GetType(), methodName, 0);
                if (m != null)
                {
                    Engine.Invoke(c, m, m == one ? new[] { value } : null);
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so setting it sends no OnEnable or OnDisable as Unity's
        /// property does.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.Run(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.Stop(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.Stop(this, c => c.routine == routine);
        }
    }
}
