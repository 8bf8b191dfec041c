// Stand-in for Unity's player loop (stand-in-only API, driven by the host): keeps the live
// objects, sends the script messages, and runs Invoke calls, coroutines and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static event Action BeforeUpdate, AfterUpdate;

        sealed class Timer { public Object target; public string name; public double due; public float rate; public bool gone; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> invokes = new List<Timer>(), destroys = new List<Timer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Runs whole frames of Time.fixedDeltaTime (0.02 s), at least one when seconds > 0.
        public static void Run(float seconds)
        {
            if (seconds <= 0) return;
            // Every frame here lasts exactly fixedDeltaTime and holds exactly one FixedUpdate,
            // while in Unity frame length varies and FixedUpdate may run zero or several times in
            // a frame.
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            float step = Time.fixedDeltaTime;
            Time.frameCount++;
            Time.realDelta = step;
            Time.real += step;
            Time.frameDelta = step * Time.timeScale;
            Time.scaled += Time.frameDelta;
            Raise(BeforeUpdate);
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            if (Time.timeScale > 0)
            {
                Time.inFixedUpdate = true;
                Time.fixedClock += Time.fixedDeltaTime;
                Message("FixedUpdate");
                RunCoroutines(0);
                Time.inFixedUpdate = false;
            }
            Message("Update");
            RunInvokes();
            RunCoroutines(1);
            Raise(AfterUpdate);
            Message("LateUpdate");
            RunCoroutines(2);
            for (int pass = 0; pass < 10 && RunDestroys(); pass++) { }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
        }

        static void Raise(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
                try { d(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Message(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.started || !b.enabledFlag || b.destroyed) continue;
                MethodInfo m = Method(b.GetType(), name, 0);
                if (m != null && b.go.activeInHierarchy) Call(b, m, null);
            }
        }

        // mode 0: no parameters; 1: one parameter preferred, none accepted; 2: the reverse.
        static MethodInfo Method(Type t, string name, int mode)
        {
            var key = (t, name, mode);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo best = null, other = null;
            for (Type ty = t; ty != null && best == null; ty = ty.BaseType)
                foreach (MethodInfo m in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == (mode == 1 ? 1 : 0)) { best = m; break; }
                    if (mode != 0 && n <= 1 && other == null) other = m;
                }
            return methods[key] = best ?? other;
        }

        static object[] Args(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type t = ps[0].ParameterType;
            return new[] { value ?? (t.IsValueType ? Activator.CreateInstance(t) : null) };
        }

        static object Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // A message that returns IEnumerator (e.g. "IEnumerator Start") runs as a coroutine.
        static void Call(Behaviour b, MethodInfo m, object[] args)
        {
            // Here any message that returns IEnumerator runs as a coroutine, Update included,
            // while Unity accepts this for Start but reports an error for Update.
            IEnumerator e = Invoke(b, m, args) as IEnumerator;
            if (e != null && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
        }

        internal static void Call(Behaviour b, string message)
        {
            MethodInfo m = Method(b.GetType(), message, 0);
            if (m != null) Call(b, m, null);
        }

        internal static object CallNamed(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Method(b.GetType(), name, value == null ? 2 : 1);
            if (m != null) return Invoke(b, m, Args(m, value));
            Debug.LogError("Coroutine '" + name + "' couldn't be started!");
            return null;
        }

        internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
        {
            if (!g.activeInHierarchy) return;
            bool any = false;
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                MethodInfo m = Method(b.GetType(), name, value == null ? 2 : 1);
                if (m != null) { any = true; Call(b, m, Args(m, value)); }
            }
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- objects, activation ----

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b)) return;
            behaviours.Add(b);
            if (loading != null) loading.Add(b);
            else if (c.go.activeInHierarchy) Wake(b);
        }

        // Registers a hierarchy made by Instantiate and wakes it if it is active.
        internal static void Adopt(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Tree(root, all);
            foreach (GameObject g in all)
            {
                objects.Add(g);
                foreach (Component c in g.comps) if (c is Behaviour b) { behaviours.Add(b); loading?.Add(b); }
            }
            if (root.activeInHierarchy) Propagate(root, true);
        }

        static void Tree(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform t in g.tr.children) Tree(t.go, into);
        }

        // While a scene is built, Awake/OnEnable wait until the builder is done, as in Unity's
        // scene load, so the builder may fill serialized fields after AddComponent.
        static List<Behaviour> loading;

        internal static void BeginSceneLoad() { loading = new List<Behaviour>(); }

        internal static void EndSceneLoad()
        {
            List<Behaviour> woken = loading;
            loading = null;
            foreach (Behaviour b in woken) if (!b.destroyed && b.go.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (loading != null && loading.Contains(b)) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabledFlag && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (was != g.activeInHierarchy) Propagate(g, !was);
        }

        // g has just become active (on) or inactive in the hierarchy, and with it every
        // descendant whose own flag is set.
        static void Propagate(GameObject g, bool on)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (on) { if (g.activeInHierarchy) Wake(b); }
                else if (b.awoken && b.enabledFlag) Call(b, "OnDisable");
            }
            if (!on) StopCoroutines(co => ReferenceEquals(co.owner.go, g));
            foreach (Transform t in g.tr.children.ToArray()) if (t.go.selfActive) Propagate(t.go, on);
        }

        internal static List<Object> FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in objects)
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                else foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object o, float t)
        {
            destroys.Add(new Timer { target = o, due = t > 0 ? Time.scaled + t : double.MinValue });
        }

        static bool RunDestroys()
        {
            bool any = false;
            foreach (Timer t in destroys.ToArray())
                if (t.due <= Time.scaled + 1e-6) { destroys.Remove(t); DestroyNow(t.target); any = true; }
            return any;
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Propagate(g, false);
                List<GameObject> all = new List<GameObject>();
                Tree(g, all);
                foreach (GameObject x in all)
                    foreach (Component c in x.comps.ToArray()) if (c is Behaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
                g.tr.Link(null);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                }
                StopCoroutines(co => co.owner.destroyed);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.awoken && b.enabledFlag && b.go.activeInHierarchy) Call(b, "OnDisable");
                    StopCoroutines(co => ReferenceEquals(co.owner, b));
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour b, string name, float delay, float rate)
        {
            invokes.Add(new Timer { target = b, name = name, due = Time.scaled + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            foreach (Timer t in invokes) if (ReferenceEquals(t.target, b) && (name == null || t.name == name)) t.gone = true;
        }

        internal static bool IsInvoking(MonoBehaviour b, string name)
        {
            return invokes.Exists(t => !t.gone && ReferenceEquals(t.target, b) && t.name == name);
        }

        // Invoke fires on inactive objects and disabled scripts too, but not on destroyed ones.
        static void RunInvokes()
        {
            foreach (Timer t in invokes.ToArray())
            {
                if (t.gone || Time.scaled + 1e-6 < t.due) continue;
                if (t.target.destroyed) { t.gone = true; continue; }
                if (t.rate > 0) t.due += t.rate; else t.gone = true;
                Behaviour b = (Behaviour)t.target;
                MethodInfo m = Method(b.GetType(), t.name, 0);
                if (m != null) Call(b, m, null);
                else Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + t.name + " couldn't be called.");
            }
            invokes.RemoveAll(t => t.gone);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = b, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines) if (!c.done && which(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            object y = c.routine.Current;
            c.wait = y;
            c.waitFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.until = Time.scaled + w.seconds;
            else if (y is Coroutine other && !other.done) other.waiter = c;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction))
            {
                Coroutine child = new Coroutine { owner = c.owner, routine = nested, waiter = c };
                c.wait = child;
                coroutines.Add(child);
                Step(child);
            }
        }

        // A coroutine waiting on the finished one goes on at once, as in Unity.
        static void Finish(Coroutine c)
        {
            c.done = true;
            if (c.waiter != null && !c.waiter.done && c.waiter.wait == c) Step(c.waiter);
        }

        // phase 0: after FixedUpdate; 1: after Update; 2: end of frame.
        static bool Ready(Coroutine c, int phase)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate) return phase == 0;
            if (w is WaitForEndOfFrame) return phase == 2;
            if (phase != 1 || c.waitFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.scaled + 1e-6 >= c.until;
            if (w is CustomYieldInstruction y) return !y.keepWaiting;
            if (w is AsyncOperation a) return a.isDone;
            if (w is Coroutine other) return other.done;
            return true;
        }

        static void RunCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && Ready(c, phase)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }
    }
}
