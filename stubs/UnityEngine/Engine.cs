// Stand-in for the Unity engine, not Unity's code: the player loop. It holds the scene, runs the
// frames in Unity's order and prints, a line each, what a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static TextWriter Out = Console.Out;
        public static string SceneName { get; private set; }
        public static bool Quitting;
        public static float FrameTime = 0.02f; // one frame's deltaTime; physics steps stay every 0.02 s

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> ToDestroy = new List<GameObject>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static HashSet<string> Pressed = new HashSet<string>(), Down = new HashSet<string>();
        internal static int Frame;
        internal static double Now;
        static float physics;
        const float FixedStep = 0.02f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string pendingScene;
        static int building;

        public static void SetAxis(string name, float value) => Axes[name] = value;
        public static void Press(string button) => Pressed.Add(button);

        internal static void Print(string line)
        {
            if (building == 0) Out.WriteLine(line);
        }

        internal static void Error(string where, Exception e) => Out.WriteLine($"exception in {where}: {e.GetType().Name}: {e.Message}");

        internal static T Build<T>(Func<T> builder)
        {
            building++;
            try { return builder(); } finally { building--; }
        }

        // Clears the scene (static fields stay) and runs the builder registered under that name.
        public static void LoadScene(string name)
        {
            foreach (var go in Objects) go.MarkDestroyed();
            Objects.Clear();
            Coroutines.Clear();
            ToDestroy.Clear();
            touching.Clear();
            pendingScene = null;
            SceneName = name;
            Build<object>(() => { Scenes[name](); return null; });
            Print($"scene {name} loaded");
        }

        internal static void RequestScene(string name) => pendingScene = name;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Quitting; i--) Step();
        }

        // One frame: what is created during it joins the next one.
        static void Step()
        {
            Frame++;
            Now += FrameTime;
            (Down, Pressed) = (Pressed, Down);
            Pressed.Clear();
            var objects = Objects.ToArray();
            var scripts = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var s in scripts)
            {
                if (s.Live && !s.started)
                {
                    s.started = true;
                    s.Send("Start");
                }
            }
            // The fixed physics steps due in this frame: none when frames come faster than 0.02 s.
            for (physics += FrameTime; physics >= FixedStep - 1e-4f; physics -= FixedStep)
            {
                // No FixedUpdate message goes to scripts in these steps, while Unity calls
                // FixedUpdate on each enabled script every fixed step.
                Triggers(objects);
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            foreach (var s in scripts) if (s.Live && s.started) s.Send("Update");
            Resume(c => c.wait is WaitForSeconds ? Time.time >= c.until - 1e-4f : c.wait == null && c.frame < Frame);
            foreach (var a in objects.SelectMany(o => o.components.OfType<Animator>()).ToArray()) a.Tick();
            foreach (var s in scripts) if (s.Live && s.started) s.Send("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var go in ToDestroy.Distinct().ToArray())
            {
                if (go.destroyed) continue;
                var gone = Objects.Where(o => o.IsIn(go)).ToArray();
                foreach (var o in gone)
                {
                    // No OnDisable or OnDestroy message is sent, while Unity sends both to the
                    // scripts of a destroyed object.
                    o.MarkDestroyed();
                    Objects.Remove(o);
                }
                Print($"{go.name} destroyed");
            }
            ToDestroy.Clear();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.owner.destroyed) Coroutines.Remove(c);
                else if (!c.done && ready(c)) Advance(c);
            }
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Error(c.owner.gameObject.name, e); more = false; }
            if (!more)
            {
                c.done = true;
                Coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Frame;
            c.until = c.wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // Every pair of enabled colliders on active objects, one at least a trigger, boxes overlapping.
        static void Triggers(GameObject[] objects)
        {
            var colliders = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // No Rigidbody is needed here, while Unity sends trigger messages only when
                    // one of the two objects has a Rigidbody or CharacterController.
                    if (!(pair.Item1.isTrigger || pair.Item2.isTrigger) || !pair.Item1.Overlaps(pair.Item2)) continue;
                    now.Add(pair);
                    Tell(touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair);
                }
            }
            foreach (var pair in touching) if (!now.Contains(pair)) Tell("OnTriggerExit", pair);
            touching = now;
        }

        static void Tell(string message, (Collider a, Collider b) pair)
        {
            foreach (var (to, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (to.destroyed || !to.gameObject.activeInHierarchy) continue;
                foreach (var s in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) s.Send(message, other);
            }
        }

        // As Unity's serializer does, each serialized UnityEvent, array and List left null gets an empty one.
        internal static void Deserialize(object target)
        {
            for (var t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only UnityEvents, arrays and Lists are filled, while Unity's serializer also
                    // creates instances for null fields of other serializable class types.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(target) != null) continue;
                    var type = f.FieldType;
                    if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (typeof(UnityEventBase).IsAssignableFrom(type) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(target, Activator.CreateInstance(type));
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Calls the method of that name, private ones included, as Unity sends its messages.
        internal static void Send(MonoBehaviour target, string message, object[] args)
        {
            if (!messages.TryGetValue((target.GetType(), message), out var method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType) method = t.GetMethod(message, flags);
                messages[(target.GetType(), message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Error($"{target.gameObject.name}.{message}", e.InnerException); }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float time => (float)Engine.Now;
    }

    public static class Input
    {
        /// <summary>
        /// An axis never set gives 0 here, while Unity throws an ArgumentException for an axis not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.Axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => Engine.Down.Contains(buttonName);
    }

    public static class Resources
    {
        public static Object Load(string path) =>
            Engine.Prefabs.TryGetValue(path, out var build) ? new GameObject(path, build) : null;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quitting = true;
            Engine.Out.WriteLine("quit");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
