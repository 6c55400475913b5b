// Host side of the engine stand-in: Unity's player loop (scene load, frames, messages by name, Invoke, coroutines,
// deferred Destroy), driven by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation { internal MonoBehaviour owner; internal string method; internal Action action; internal double due; internal float rate; }

        internal static readonly List<GameObject> gos = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly object NoMethod = new object();
        static bool loading;
        internal static int frame;
        internal static double time, fixedTime;
        internal static bool inFixed;

        public static List<string> Labels { get; } = new List<string>();
        public static IEnumerable<GameObject> Objects => gos.Where(g => !g.prefab && !g.destroyed).ToList();

        public static void BeginScene() => loading = true;

        public static void EndScene()
        {
            loading = false;
            foreach (MonoBehaviour b in behaviours.ToArray()) Sync(b);
        }

        public static GameObject Prefab(GameObject go)
        {
            foreach (Transform t in go.transform.Tree()) t.gameObject.prefab = true;
            return go;
        }

        // Order: FixedUpdate and physics per 0.02 s step, input, Start, Update, Invoke, coroutines, LateUpdate, OnGUI,
        // end-of-frame coroutines, then the Destroys.
        public static void Frame()
        {
            frame++;
            // Time moves exactly 1/60 s per frame, so frame 60 is 1.0 s however much real time
            // passes, whereas Unity's Time.time follows the real length of each frame.
            time = frame / 60.0;
            while (fixedTime + 0.02 <= time + 1e-9)
            {
                fixedTime += 0.02;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                inFixed = false;
            }
            Input.NextFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.live && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            }
            Broadcast("Update");
            RunInvokes();
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && (c.wait is Coroutine n ? n.done : c.yieldFrame < frame && !(c.wait is WaitForEndOfFrame) && time >= c.until - 1e-6))
                    Step(c);
            Broadcast("LateUpdate");
            Labels.Clear();
            // OnGUI runs once per frame here, whereas Unity calls it at least twice per frame, for
            // the layout and repaint events, and once more for each input event.
            Broadcast("OnGUI");
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
            while (doomed.Count > 0)
            {
                Object[] list = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in list) Kill(o);
            }
            gos.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Pointer(Vector2? screenPosition) => Input.pointer = screenPosition;
        public static void Key(KeyCode key) => Input.pendingKeys.Add(key);

        public static void Reset()
        {
            foreach (GameObject g in gos) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            gos.Clear(); comps.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); Labels.Clear();
            loading = inFixed = false;
            frame = 0;
            time = fixedTime = 0;
            Input.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
        }

        // ---- objects ----

        internal static T Attach<T>(GameObject g, T c) where T : Component
        {
            c.go = g;
            g.comps.Add(c);
            comps.Add(c);
            if (c is MonoBehaviour b) behaviours.Add(b);
            return c;
        }

        // Brings the messages of g's hierarchy up to date with its active state.
        internal static void Refresh(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b) Sync(b);
            foreach (Transform k in g.transform) Refresh(k.gameObject);
        }

        // Awake on first activation, OnEnable/OnDisable as the behaviour goes live or not; deactivation stops coroutines.
        internal static void Sync(MonoBehaviour b)
        {
            if (loading || b.destroyed) return;
            if (b.gameObject.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool live = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (live != b.live) { b.live = live; Call(b, live ? "OnEnable" : "OnDisable"); }
            if (!b.gameObject.activeInHierarchy) StopRoutines(b, null);
        }

        internal static void Destroy(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            // Destroying a Transform, or anything that belongs to a prefab, is silently ignored
            // here, whereas Unity logs an error in both cases.
            if (o && !(o is Transform) && (g is null || !g.prefab)) doomed.Add(o);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.transform.Link(null);
                foreach (Transform t in g.transform.Tree().ToList())
                {
                    foreach (Component c in t.gameObject.comps.ToArray()) Kill(c);
                    t.gameObject.destroyed = true;
                }
                return;
            }
            if (o is MonoBehaviour b)
            {
                // Calls OnDisable but never OnDestroy, which Unity sends to a destroyed behaviour
                // whose object had been active.
                if (b.live) { b.live = false; Call(b, "OnDisable"); }
                invokes.RemoveAll(i => i.owner == b);
                StopRoutines(b, null);
            }
            if (o is Component k) k.gameObject.comps.Remove(k);
            o.destroyed = true;
        }

        // ---- messages ----

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        // Calls the named method of b (private and inherited ones too) with arg when it takes one; a returned
        // IEnumerator runs as a coroutine when startRoutine. Exceptions are printed as Unity logs them.
        internal static object Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false, bool startRoutine = true)
        {
            MethodInfo[] found = Methods(b.GetType(), name);
            if (found.Length == 0) return NoMethod;
            MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? found[0];
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null
                : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(b, args);
                if (startRoutine && result is IEnumerator e) StartRoutine(b, e, name);
                return result;
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Logs only the exception type, its message and the top stack frame as an error,
            // whereas Unity logs the whole exception with its full stack trace.
            string at = e.StackTrace?.Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")"));
        }

        internal static void Send(GameObject g, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (!g.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) received |= Call(b, name, arg, hasArg) != NoMethod;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Broadcast(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, name);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });

        internal static void After(float delay, Action action) => invokes.Add(new Invocation { action = action, due = time + delay });

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                    if (i.due <= time + 1e-6 && (next == null || i.due < next.due)) next = i;
                if (next == null) return;
                if (next.rate > 0) next.due += next.rate;
                else invokes.Remove(next);
                if (next.action != null) next.action();
                else if (Call(next.owner, next.method) == NoMethod)
                    Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more || c.done) { c.done = true; routines.Remove(c); return; }
            object y = c.routine.Current;
            c.yieldFrame = frame;
            c.until = y is WaitForSeconds w ? time + w.seconds : 0;
            c.wait = y is IEnumerator nested ? StartRoutine(c.owner, nested, null) : y;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in routines)
                if (c.owner == owner && (name == null || c.name == name)) c.done = true;
            routines.RemoveAll(c => c.done);
        }
    }
}
