// Stand-in for Unity's player loop, Time, coroutines and yield instructions: fixed 0.02 s frames so runs repeat.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static bool inFixed;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time => (float)now;
        public static float deltaTime => inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale;
        public static float unscaledDeltaTime => 0.02f;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    /// <summary>A scene load or an unload: progress and isDone advance with the frames.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int scene = -1;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    internal static class PlayerLoop
    {
        internal struct Pending
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        internal static int deferDepth, frame;
        internal static bool inFrame;
        static double fixedAcc;
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The instance method of that name with at most one parameter, any visibility, base types too.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            return methods[(type, name)] = found;
        }

        /// <summary>Sends a message; a returned IEnumerator runs as a coroutine; exceptions are logged as Unity does.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException.ToString());
            }
            catch (ArgumentException ex)
            {
                Debug.LogError(name + ": " + ex.Message);
            }
            return true;
        }

        /// <summary>Brings Awake/OnEnable/OnDisable of the object (and its children) in line with its state.</summary>
        internal static void Refresh(GameObject go, bool recursive)
        {
            if (deferDepth > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            if (!go.activeInHierarchy)
                foreach (Coroutine co in coroutines)
                    if (co.owner.go == go) co.done = true;
            if (recursive)
                foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject, true);
        }

        internal static void RefreshComponent(Component c)
        {
            if (deferDepth > 0 || c.destroyed) return;
            GameObject go = c.gameObject;
            if (go.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            bool want = c is Behaviour b && b.enabled && go.activeInHierarchy && !c.destroyed;
            if (want && !c.onEnabled)
            {
                c.onEnabled = true;
                Call(c, "OnEnable");
            }
            else if (!want && c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
        }

        /// <summary>Ends a deferral: awakens every object in creation order.</summary>
        internal static void AwakenAll()
        {
            foreach (GameObject go in GameObject.all.ToArray()) Refresh(go, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield; nested IEnumerators run inline.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                    co.done = true;
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = top.Current;
                co.frame = frame;
                if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
                break;
            }
        }

        enum Phase { Update, Fixed, EndOfFrame }

        static void Resume(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                object w = co.wait;
                bool ready = phase switch
                {
                    Phase.Fixed => w is WaitForFixedUpdate,
                    Phase.EndOfFrame => w is WaitForEndOfFrame,
                    _ => co.frame < frame && !(w is WaitForFixedUpdate || w is WaitForEndOfFrame)
                        && (!(w is WaitForSeconds) || Time.now >= co.until - 1e-6)
                        && (!(w is AsyncOperation op) || op.isDone)
                        && (!(w is Coroutine other) || other.done)
                };
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Calls the message on every enabled Behaviour of active objects, starting any not yet started.</summary>
        static void Pass(string message)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || !b.enabled || !c.onEnabled || c.destroyed || !go.IsLive || !go.activeInHierarchy) continue;
                    if (!c.started)
                    {
                        c.started = true;
                        Call(c, "Start");
                    }
                    if (message != null && b.enabled && c.onEnabled) Call(c, message);
                }
            }
        }

        /// <summary>One frame of 0.02 s unscaled time.</summary>
        internal static void Frame()
        {
            inFrame = true;
            frame++;
            Input.BeginFrame();
            Time.now += 0.02 * Time.timeScale;
            Pass(null);
            fixedAcc += 0.02 * Time.timeScale;
            while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Pass("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixed = false;
                Resume(Phase.Fixed);
            }
            Pass("Update");
            Resume(Phase.Update);
            foreach (Pending p in invokes.ToArray())
            {
                if (Time.now < p.due - 1e-6) continue;
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method);
            }
            Pass("LateUpdate");
            Resume(Phase.EndOfFrame);
            foreach (AsyncOperation op in operations.ToArray())
            {
                // Progress rises by 0.3 each frame up to a 0.9 cap, so a scene load reaches 0.9 on
                // its third frame here. Unity's progress follows the actual loading work, though
                // it also holds at 0.9 while allowSceneActivation is false.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.scene < 0)
                {
                    op.progress = 1f;
                    op.isDone = true;
                }
                else if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    Application.pendingLoad = op.scene;
                    Application.pendingOperation = op;
                }
                else continue;
                operations.Remove(op);
            }
            DestroyPending();
            inFrame = false;
            Application.LoadPending();
        }

        internal static void DestroyPending()
        {
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in list)
            {
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c) DestroyNow(c);
                else o.destroyed = true;
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyNow(c);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        static void DestroyNow(Component c)
        {
            if (c.destroyed) return;
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }
    }
}
