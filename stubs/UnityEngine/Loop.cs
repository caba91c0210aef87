// Stands in for Unity's player loop: the frame (Engine.Step), message methods found by name,
// coroutines and the scene's root objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double wakeAt;
        internal long wakeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Queue<string[]> messages = new Queue<string[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double now;
        static long frame;

        public static event Action TweenUpdate;
        public static event Action Resetting;

        public static void Step(float dt)
        {
            while (messages.Count > 0)
            {
                string[] m = messages.Dequeue();
                GameObject go = GameObject.Find(m[0]);
                if (go == null)
                {
                    Debug.LogWarning("UnitySendMessage: no object named " + m[0]);
                    continue;
                }
                go.SendMessage(m[1], m[2]);
            }
            now += dt;
            frame++;
            Time.deltaTime = dt;
            foreach (Component c in Scene())
            {
                if (c is MonoBehaviour b && !b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start, Update, coroutines and LateUpdate run in a step; Unity's FixedUpdate is
            // never called by this stub.
            Broadcast("Update");
            foreach (Coroutine co in routines.ToArray())
            {
                if (!co.done && frame >= co.wakeFrame && now >= co.wakeAt && (co.waitFor == null || co.waitFor.done))
                {
                    Advance(co);
                }
            }
            TweenUpdate?.Invoke();
            Broadcast("LateUpdate");
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                Object.Destroy(go);
            }
            routines.Clear();
            messages.Clear();
            now = 0;
            frame = 0;
            Time.deltaTime = 0;
            Resetting?.Invoke();
        }

        static void Broadcast(string method)
        {
            foreach (Component c in Scene())
            {
                if (c is MonoBehaviour b && b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Call(b, method);
                }
            }
        }

        // Components of the active objects in the scene, parents before children.
        internal static List<Component> Scene()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in roots.ToArray())
            {
                Collect(go, list);
            }
            return list;
        }

        static void Collect(GameObject go, List<Component> list)
        {
            if (!go.activeSelf)
            {
                return;
            }
            list.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.m_parent != null)
            {
                t = t.m_parent;
            }
            return !t.gameObject.template && !t.gameObject.destroyed;
        }

        // Awake for the components of an active object in the scene (and its active children) not yet awoken.
        internal static void Awaken(GameObject go)
        {
            // Only Awake is called: unlike Unity, this stub never sends OnEnable after it, nor
            // OnDisable when an object is deactivated or destroyed.
            if (!go.activeInHierarchy || !InScene(go))
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        // A method of a MonoBehaviour class (public or not, declared on it or a base class) by name and argument count.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            (Type, string, int) key = (type, name, args);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                }
                methods[key] = m;
            }
            return m;
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name, 0);
            if (m != null && Invoke(c, m, null) is IEnumerator routine)
            {
                ((MonoBehaviour)c).StartCoroutine(routine);
            }
        }

        internal static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                routines.Remove(co);
                return;
            }
            // A yielded IEnumerator is treated like null here and waits one frame, whereas Unity
            // runs it as a nested coroutine and waits for it to end.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.wakeAt = wait != null ? now + wait.seconds : now;
            co.wakeFrame = frame + 1;
            co.waitFor = co.routine.Current as Coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.owner == owner && match(co))
                {
                    co.done = true;
                    routines.Remove(co);
                }
            }
        }

        // Coroutines end when their component is destroyed or its object deactivated.
        internal static void Prune()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    routines.Remove(co);
                }
            }
        }

        internal static void Post(string objectName, string methodName, string message)
        {
            messages.Enqueue(new[] { objectName, methodName, message });
        }
    }
}
