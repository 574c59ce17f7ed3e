// Stand-in for the Unity engine's player loop, stand-in only: the host entry (scenes, frames, keys, prefabs) and the message, invoke, coroutine and destroy machinery behind it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry. A frame (Step) runs: a pending scene load, Start for behaviours not yet
    /// started, 2D physics and triggers (before Update, as in Unity), Update, due invokes, due coroutines, end-of-frame
    /// coroutines, the destroy queue. An exception in a script message is logged, as in Unity.
    /// </summary>
    public static class EngineHost
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal string name;
            internal double due;
            internal float rate;
        }

        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_Methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static readonly List<GameObject> s_Prefabs = new List<GameObject>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly List<(Object obj, double due)> s_TimedDestroys = new List<(Object, double)>();
        private static HashSet<KeyCode> s_KeysNext = new HashSet<KeyCode>();
        private static string s_DataFolder;

        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static int deferAwake;
        internal static bool inFrame;
        internal static bool inEndOfFrame;

        /// <summary>
        /// Folder of the PlayerPrefs file (PlayerPrefs.json); setting it (re)loads the prefs.
        /// </summary>
        public static string DataFolder
        {
            get => s_DataFolder;
            set
            {
                s_DataFolder = value;
                PlayerPrefs.Open(value);
            }
        }

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        /// <summary>
        /// At once: destroys the current scene's objects, then runs the build; Awake of the
        /// components added during the build waits until it returns.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action build))
            {
                throw new ArgumentException("Scene '" + name + "' is not registered with EngineHost.RegisterScene.");
            }
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (go.transform.parent is null)
                {
                    DestroyNow(go);
                }
            }
            deferAwake++;
            try
            {
                build();
            }
            finally
            {
                deferAwake--;
            }
            if (deferAwake == 0)
            {
                sceneObjects.ToList().ForEach(Wake);
            }
        }

        public static void Step(float deltaTime = 0.02f)
        {
            if (inFrame)
            {
                throw new InvalidOperationException("EngineHost.Step was called from inside a frame.");
            }
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                (keysDown, s_KeysNext) = (s_KeysNext, keysDown);
                RunSceneLoads();
                RunStarts();
                Physics2D.Simulate(Time.deltaTime);
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.started && !b.destroyed && b.isActiveAndEnabled)
                    {
                        Send(b, "Update");
                    }
                }
                RunInvokes();
                RunCoroutines(false);
                inEndOfFrame = true;
                RunCoroutines(true);
                RunDestroys();
            }
            finally
            {
                inFrame = inEndOfFrame = false;
                keysDown.Clear();
            }
        }

        /// <summary>
        /// seconds / deltaTime frames (unscaled: a paused game still steps frames).
        /// </summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
            {
                Step(deltaTime);
            }
        }

        /// <summary>
        /// Input.GetKeyDown(key) is true during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) => s_KeysNext.Add(key);

        /// <summary>
        /// Takes go and its children out of the scene as an asset (no messages, not searched).
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            Subtree(go).ForEach(g => g.inScene = false);
            sceneObjects.RemoveAll(g => !g.inScene);
            s_Prefabs.Add(go);
        }

        /// <summary>
        /// Drops every object (all then count as destroyed), scene, invoke and coroutine; Time
        /// back to 0, timeScale 1. PlayerPrefs are kept.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.Concat(s_Prefabs).SelectMany(Subtree).ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            sceneObjects.Clear();
            s_Prefabs.Clear();
            s_Scenes.Clear();
            invokes.Clear();
            coroutines.Clear();
            loads.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
            keysDown.Clear();
            s_KeysNext.Clear();
            pendingScene = null;
            deferAwake = 0;
            QuitRequested = false;
            Time.Reset();
            Physics2D.Clear();
            Resources.Clear();
            Advertisement.Reset();
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var all = new List<GameObject> { root };
            for (int i = 0; i < all.Count; i++)
            {
                all.AddRange(all[i].transform.children.Select(t => t.gameObject));
            }
            return all;
        }

        private static List<MonoBehaviour> Behaviours() => sceneObjects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Calls a script's message by name, private ones included (the overload taking argType,
        /// else the parameterless one).
        /// </summary>
        internal static object Send(Component c, string message, Type argType = null, object arg = null)
        {
            MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), message, argType) : null;
            return m == null ? null : Call(c, m, arg);
        }

        private static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            if (!s_Methods.TryGetValue((type, name, argType), out MethodInfo m))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = (argType == null ? null : t.GetMethod(name, flags, null, new[] { argType }, null))
                        ?? t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                }
                s_Methods[(type, name, argType)] = m;
            }
            return m;
        }

        private static object Call(object target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Awake for the components not yet awoken, once the object is active in the scene.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (!go.destroyed && go.inScene && go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.awoken)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                }
            }
        }

        /// <summary>
        /// Runs change (activation or parenting), then Awake (or, on deactivation, the stop of the
        /// coroutines) for the objects under root whose activeInHierarchy changed.
        /// </summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> all = Subtree(root);
            bool[] before = all.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < all.Count; i++)
            {
                GameObject go = all[i];
                bool now = go.activeInHierarchy;
                if (now == before[i] || !go.inScene || go.destroyed)
                {
                    continue;
                }
                if (now && deferAwake == 0)
                {
                    Wake(go);
                }
                else if (!now)
                {
                    go.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.StopAllCoroutines());
                }
            }
        }

        private static void RunSceneLoads()
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                }
            }
        }

        /// <summary>
        /// Objects made during a Start get theirs in the same frame.
        /// </summary>
        private static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (!b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled)
                    {
                        b.started = any = true;
                        Send(b, "Start");
                    }
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            MethodInfo m = FindMethod(owner.GetType(), name, null);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, method = m, name = name, due = Time.now + time, rate = rate });
        }

        /// <summary>
        /// Each due invoke fires once a frame, on scaled time; a repeating one is due again rate
        /// seconds after its last due time.
        /// </summary>
        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => Time.Reached(i.due)).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Contains(i))
                {
                    continue;
                }
                if (i.rate > 0f && i.owner != null)
                {
                    i.due += i.rate;
                }
                else
                {
                    invokes.Remove(i);
                }
                if (i.owner != null)
                {
                    Call(i.owner, i.method, null);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.done |= co.owner == null;
                if (co.Ready(endOfFrame))
                {
                    co.Advance();
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            if (delay > 0f)
            {
                s_TimedDestroys.Add((obj, Time.now + delay));
            }
            else if (inFrame)
            {
                s_DestroyQueue.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        private static void RunDestroys()
        {
            foreach ((Object obj, double due) entry in s_TimedDestroys.ToArray())
            {
                if (Time.Reached(entry.due))
                {
                    s_TimedDestroys.Remove(entry);
                    s_DestroyQueue.Add(entry.obj);
                }
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                Array.ForEach(batch, DestroyNow);
            }
        }

        /// <summary>
        /// The object and everything under it then equal null.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject root)
            {
                List<GameObject> all = Subtree(root);
                all.SelectMany(g => g.components).ToList().ForEach(x => x.destroyed = true);
                all.ForEach(g => g.destroyed = true);
                root.transform.Detach();
                sceneObjects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component of a GameObject isn't allowed.");
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }
}
