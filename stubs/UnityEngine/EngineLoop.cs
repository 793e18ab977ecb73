// Stands in for Unity's player loop: the frame, messages, coroutines, Invoke, await continuations, Time.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static LoopContext context = new LoopContext();
        static float fixedTime;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;

        // Raised once per frame after Updates, Invokes and coroutines, with the frame's scaled delta time.
        internal static event Action<float> Tick;
        // Raised by Reset, after every object is gone; stand-ins with state of their own clear it.
        internal static event Action Cleared;

        public static void Frame(float dt = 1f / 60)
        {
            Enter();
            lastFrame = clock.Elapsed.TotalSeconds;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            // Continuations posted before the frame began run after its Updates, coroutines and
            // tweens, as Unity runs its delayed tasks, so an awaited delay sees the tweens of its time.
            int queued = context.Count;
            RunStarts();
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                float delta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Component c in components.ToArray()) if (c.started && Running(c)) Send(c, "FixedUpdate");
                Time.deltaTime = delta;
            }
            foreach (Component c in components.ToArray()) if (c.started && Running(c)) Send(c, "Update");
            foreach (var due in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (due.owner) Send(due.owner, due.method);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.go.live) co.done = true;
                else if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Action<float> tick in Tick?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { tick(Time.deltaTime); }
                catch (Exception e) { Report(e); }
            }
            context.RunQueued(queued);
            foreach (var due in destroyQueue.Where(d => d.at <= Time.time).ToArray())
            {
                destroyQueue.Remove(due);
                DestroyNow(due.obj);
            }
            components.RemoveAll(c => c.destroyed);
        }

        // Installs the loop's SynchronizationContext on this thread, so async void handlers started here
        // (by a message, or by a host's call into the scripts) continue on the loop.
        internal static void Enter()
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        // Input is handled after the frame's Starts, so a host that delivers a click (ExecuteEvents) runs
        // the Starts still due first.
        internal static void BeforeInput()
        {
            Enter();
            RunStarts();
        }

        static void RunStarts()
        {
            foreach (Component c in components.ToArray())
                if (!c.started && c.awoken && Running(c)) { c.started = true; Send(c, "Start"); }
        }

        static bool Running(Component c) => !c.destroyed && c.go.live && (!(c is Behaviour b) || b._enabled);

        // As in Unity, a frame run by RunFor/RunUntil advances game time by the real time since the
        // frame before, kept between a 60th and a third of a second, so tweens, Invoke, coroutines and
        // the scripts' Task.Delay agree however slowly the machine runs.
        public static void RunFor(float seconds)
        {
            Resume();
            for (float run = 0; run < seconds - 0.001f; ) run += PacedFrame();
        }

        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            Resume();
            for (float run = 0; run < seconds && !condition(); ) run += PacedFrame();
            return condition();
        }

        // The time a host spends between runs is not game time, as when the editor is paused.
        static void Resume() => lastFrame = Math.Max(lastFrame, clock.Elapsed.TotalSeconds - 1.0 / 60);

        static float PacedFrame()
        {
            double wait = lastFrame + 1.0 / 60 - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            float dt = (float)Math.Clamp(clock.Elapsed.TotalSeconds - lastFrame, 1.0 / 60, 1.0 / 3);
            Frame(dt);
            return dt;
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            foreach (Component c in components.ToArray()) if (!c.go.destroyed) DestroyNow(c.go);
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Resources.cache.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = fixedTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            SceneManagement.SceneManager.active = default;
            context = new LoopContext();
            Enter();
            Cleared?.Invoke();
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                go.dying = true;
                GameObject.Refresh(go);
                Bury(go);
                Transform t = go.transform;
                if (t._parent is null) roots.Remove(go); else t._parent.children.Remove(t);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                GameObject.Deactivate(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Bury(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Bury(child.go);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            co.frame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Report(e);
                return;
            }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
            else if (co.wait is IEnumerator nested) co.wait = StartRoutine(co.owner, nested);
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        // Unity's messages: a method of that name on the class or its bases, public or private. A method
        // returning IEnumerator runs as a coroutine. Exceptions are logged, as the engine does.
        internal static bool Send(Component c, string name, object arg = null, bool hasArg = false)
        {
            Enter();
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
                methods[(type, name)] = found = list.ToArray();
            }
            MethodInfo method = found.FirstOrDefault(m => hasArg && m.GetParameters().Length == 1 && Fits(arg, m.GetParameters()[0].ParameterType))
                ?? found.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? found.FirstOrDefault();
            if (method == null) return false;
            ParameterInfo[] ps = method.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                if (method.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        static bool Fits(object arg, Type t) => arg == null ? !t.IsValueType : t.IsInstanceOfType(arg);

        internal static void Report(Exception e) => Console.Error.WriteLine(e);

        // Continuations posted from any thread run on the loop's thread in the next frame.
        sealed class LoopContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            public int Count => queue.Count;

            public void RunQueued(int n)
            {
                for (; n > 0 && queue.TryDequeue(out var item); n--)
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Report(e); }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }
}
