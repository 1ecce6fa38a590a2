// Stands in for the Unity engine's player loop. Engine-only API (not in Unity): the host and the
// tests drive the frames (RunFrame, Run), load the first scene, post work onto the loop and make
// prefabs. It sends the MonoBehaviour messages by name, in Unity's order, and runs coroutines,
// Invoke calls and deferred destroys.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Seconds one frame advances.
        public static float frameStep = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool deferring;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly LoopScheduler scheduler = new LoopScheduler();
        static readonly LoopContext context = new LoopContext();

        // Live root objects in creation order, DontDestroyOnLoad ones first.
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                return objects.Where(go => go.transform.parent == null && !go.isPrefab).OrderBy(go => go.dontDestroy ? 0 : 1).ToList();
            }
        }

        // Runs the action on the loop, between frames (any thread may post).
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        // An asset: outside the scene, never sent messages, kept across scene loads.
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        public static void LoadFirstScene(int buildIndex)
        {
            OnLoop(() => SceneManager.Load(buildIndex));
        }

        public static void RunFrame()
        {
            OnLoop(Frame);
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            double end = Time.unscaled + seconds - 0.0001;
            while (Time.unscaled < end)
            {
                RunFrame();
            }
        }

        // Script code runs with the loop's SynchronizationContext and TaskScheduler, so that awaits
        // and ContinueWith calls come back onto the loop (as posted work) instead of racing it.
        static void OnLoop(Action body)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            Task task = new Task(body);
            task.RunSynchronously(scheduler);
            if (task.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }
        }

        static void Frame()
        {
            Time.frameCount++;
            Input.BeginFrame();
            for (int n = posted.Count; n > 0; n--)
            {
                Action action;
                posted.TryDequeue(out action);
                Guard(action);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    // A Start declared to return IEnumerator only has its enumerator returned
                    // here, and that enumerator is dropped, unlike Unity, which runs such a Start
                    // as a coroutine.
                    Send(b, "Start");
                }
            }
            // FixedUpdate goes exactly once in every frame here, unlike Unity, which runs it zero
            // or more times a frame on its own fixed time step.
            SendToAll("FixedUpdate");
            SendToAll("Update");
            ResumeCoroutines(false);
            foreach (var call in invokes.FindAll(i => i.due <= Time.scaled))
            {
                invokes.Remove(call);
                if (call.target)
                {
                    Send(call.target, call.method);
                }
            }
            SendToAll("LateUpdate");
            ResumeCoroutines(true);
            List<(Object obj, double due)> ending;
            while ((ending = destroys.FindAll(d => d.due <= Time.scaled)).Count > 0)
            {
                destroys.RemoveAll(d => d.due <= Time.scaled);
                foreach (var d in ending)
                {
                    DestroyNow(d.obj);
                }
            }
            SceneManager.LoadPending();
            Time.Advance();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void SendToAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Runs(b))
                {
                    Send(b, message);
                }
            }
        }

        static void ResumeCoroutines(bool atEndOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.Ready(atEndOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // Calls a script's method by name (private or public, inherited); an exception is logged.
        internal static object Send(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                }
                byName[name] = found;
            }
            return found;
        }

        // Awake (once) and OnEnable for a behaviour of an object active in the scene.
        internal static void Wake(MonoBehaviour b)
        {
            if (deferring || b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        // Wakes, object by object in order, what is active (after a scene build or an Instantiate).
        internal static void WakeAll(IEnumerable<GameObject> gos)
        {
            foreach (GameObject go in gos.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                    {
                        Wake(b);
                    }
                }
            }
        }

        static void Disable(MonoBehaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.enabled)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        // After SetActive or SetParent: wakes or puts to sleep the part that changed.
        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was)
            {
                WakeAll(Tree(go));
            }
            else if (was && !now)
            {
                foreach (GameObject g in Tree(go))
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null)
                        {
                            StopCoroutines(b, co => true);
                            Disable(b);
                        }
                    }
                }
            }
        }

        // The object and all below it, parents first.
        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            destroys.Add((obj, t > 0 ? Time.scaled + t : double.MinValue));
        }

        // Ends the object now: OnDisable and OnDestroy, for a GameObject on all its parts and children.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = Tree(go);
                go.transform.Attach(null);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        End(c);
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (component != null)
            {
                End(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void End(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b, co => true);
                Disable(b);
                if (b.awoken)
                {
                    behaviours.Remove(b);
                    Send(b, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && which(c))
                {
                    c.done = true;
                }
            }
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float time)
        {
            invokes.Add((target, methodName, Time.scaled + time));
        }

        class LoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Engine.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        class LoopScheduler : TaskScheduler
        {
            protected override void QueueTask(Task task)
            {
                Engine.Post(() => TryExecuteTask(task));
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return SynchronizationContext.Current == context && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                return null;
            }
        }
    }
}
