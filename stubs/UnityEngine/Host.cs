// Stand-in for the Unity engine: the host's side, which runs the frames that Unity would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Axes held and buttons, keys ("Escape") and mouse buttons ("Mouse0") pressed for the next frame.
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<string> Pressed = new HashSet<string>();

        public static IEnumerable<GameObject> Objects => objects;

        internal static IEnumerable<Component> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        // Starts a fresh scene: every object gone, time and random numbers from the start.
        public static void Reset()
        {
            foreach (GameObject o in objects)
                o.Kill();
            objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            Axes.Clear();
            Pressed.Clear();
            Shader.made.Clear();
            Physics2D.Reset();
            Time.time = 0;
            Time.timeScale = 1;
            // A fixed seed, so runs repeat, unlike Unity, whose random numbers differ between
            // runs.
            Random.source = new System.Random(1);
        }

        public static void Frame(float step)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Live().ToList();
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.deltaTime > 0)
                Physics2D.Step(live);
            foreach (MonoBehaviour behaviour in live.OfType<MonoBehaviour>())
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, "Update");
            // Every yield waits exactly one frame whatever it yields, unlike Unity, where
            // WaitForSeconds and similar values wait longer.
            coroutines.RemoveAll(c => !c.owner || !c.routine.MoveNext());
            foreach (Object o in doomed)
                o.Kill();
            doomed.Clear();
            objects.RemoveAll(o => o.destroyed);
            Pressed.Clear();
        }

        // Unity's messages: methods found by name, private ones too.
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
                methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        internal static void Send(Component component, string message, params object[] args) => Method(component.GetType(), message)?.Invoke(component, args);

        internal static void Broadcast(Component component, string message, object arg)
        {
            foreach (MonoBehaviour behaviour in component.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, arg);
        }
    }
}
