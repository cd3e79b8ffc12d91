// Stand-in of the Unity engine for running the game's scripts outside the engine: the engine's player loop.
// A host drives it: EngineLoop.LoadScene(name) once, then EngineLoop.Step() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Scenes in build order (index = Application.loadedLevel); set by the host.
        public static string[] SceneNames = new string[0];
        // Builds the root objects of the named scene; set by the host. Awake/OnEnable of what it
        // builds run once it returns, as when the engine loads a scene.
        public static Action<string> SceneBuilder;
        // Time.realtimeSinceStartup: false (default) = the frames' clock; true = the wall clock.
        public static bool RealtimeIsWallClock;

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int s_Deferring;
        private static bool s_SceneLoaded;
        private static string s_PendingLevel;
        private static bool s_PendingAdditive;
        private static AsyncOperation s_PendingOp;
        private static int s_PendingIndex;

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Rate;
            public int Frame;
        }

        // ---------- objects ----------
        internal static void Register(GameObject go) { s_GameObjects.Add(go); }
        internal static GameObject[] AllGameObjects() { return s_GameObjects.ToArray(); }

        /// <summary>The root objects alive now (for a host to walk the tree).</summary>
        public static GameObject[] RootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects) if (go.transform.parent == null) roots.Add(go);
            return roots.ToArray();
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (s_Deferring == 0) Refresh(mb);
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            if (s_Deferring > 0 || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Refresh(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) RefreshHierarchy(child.gameObject);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && s_Deferring == 0) Refresh(mb);
        }

        // Awake once the object is active, OnEnable/OnDisable as active-and-enabled changes.
        private static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
                if (mb.m_Destroyed) return;
                active = mb.m_GameObject.activeInHierarchy;
            }
            bool should = active && mb.m_Enabled;
            if (should && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
            else if (!should && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                CallMessage(mb, "OnDisable");
            }
            if (!mb.m_GameObject.activeInHierarchy) StopCoroutines(mb, null, null, null);
        }

        // ---------- messages by name ----------
        private static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            (Type, string, int) key = (type, name, maxParams);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > maxParams) continue;
                    if (found == null || n > found.GetParameters().Length) found = m;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        private static object Call(MonoBehaviour mb, MethodInfo m, object arg, bool hasArg)
        {
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // A lifecycle message (no argument); a coroutine-returning one is started as a coroutine.
        private static void CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return;
            object r = Call(mb, m, null, false);
            IEnumerator routine = r as IEnumerator;
            // Any lifecycle message that returns an IEnumerator is started as a coroutine in this
            // stub, Awake and Update included; Unity runs only some, such as Start, as coroutines
            // and logs an error for an Awake, Update, LateUpdate or FixedUpdate that is one.
            if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine, name);
        }

        private static void CallMessage(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null) Call(mb, m, arg, true);
        }

        internal static bool SendTo(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            object r = Call(mb, m, value, value != null);
            IEnumerator routine = r as IEnumerator;
            if (routine != null && !mb.m_Destroyed) StartCoroutine(mb, routine, name);
            return true;
        }

        internal static object CallByName(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + mb.GetType().Name);
                return null;
            }
            return Call(mb, m, value, value != null);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            s_Invokes.Add(new InvokeEntry { Owner = mb, Method = name, Time = UnityEngine.Time.time + time, Rate = rate, Frame = UnityEngine.Time.frameCount });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            s_Invokes.RemoveAll(e => e.Owner == mb && (name == null || e.Method == name));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return s_Invokes.Exists(e => ReferenceEquals(e.Owner, mb) && (name == null || e.Method == name));
        }
        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                // As in the engine, a call set in this frame (even at time 0) runs from the next one.
                if (UnityEngine.Time.time < e.Time || e.Frame == UnityEngine.Time.frameCount) continue;
                if (e.Rate >= 0f) e.Time += Math.Max(e.Rate, UnityEngine.Time.deltaTime); else s_Invokes.Remove(e);
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called."); continue; }
                Call(e.Owner, m, null, false);
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = mb, m_Routine = routine, m_MethodName = methodName };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine, Coroutine coroutine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!ReferenceEquals(c.m_Owner, mb)) continue;
                if (routine != null && !ReferenceEquals(c.m_Routine, routine)) continue;
                if (coroutine != null && !ReferenceEquals(c, coroutine)) continue;
                if (methodName != null && c.m_MethodName != methodName) continue;
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            c.m_Waiting = null;
            c.m_WaitEndOfFrame = false;
            c.m_StepFrame = UnityEngine.Time.frameCount;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.m_Done)
            {
                c.m_Done = true;
                s_Coroutines.Remove(c);
                return;
            }
            object y = c.m_Routine.Current;
            if (y is WaitForSeconds) c.m_ResumeTime = UnityEngine.Time.time + ((WaitForSeconds)y).m_Seconds;
            else if (y is WaitForEndOfFrame) c.m_WaitEndOfFrame = true;
            else if (y is IEnumerator && !(y is CustomYieldInstruction)) y = StartCoroutine(c.m_Owner, (IEnumerator)y, null);
            c.m_Waiting = y;
        }

        private static bool Ready(Coroutine c)
        {
            object w = c.m_Waiting;
            if (c.m_WaitEndOfFrame || c.m_StepFrame == UnityEngine.Time.frameCount) return false;
            if (w is WaitForSeconds) return UnityEngine.Time.time >= c.m_ResumeTime;
            if (w is YieldInstruction) return !((YieldInstruction)w).KeepWaiting;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed || c.m_Owner.m_GameObject == null || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                    continue;
                }
                if (endOfFrame ? c.m_WaitEndOfFrame : Ready(c)) Advance(c);
            }
        }

        // ---------- Instantiate / Destroy ----------
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(srcGo, map, pairs);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) ObjectCopier.CopyFields(p.Key, p.Value, map);
            s_Deferring++;
            try
            {
                RegisterTree(clone);
                if (parent != null) clone.transform.SetParent(parent, worldSpace);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { s_Deferring--; }
            RefreshHierarchy(clone);
            Object result;
            return map.TryGetValue(original, out result) ? result : clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src, true);
            map[src] = dst;
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component nc;
                if (c is Transform)
                {
                    Transform t = (Transform)c, nt = new Transform();
                    nt.m_LocalPosition = t.m_LocalPosition;
                    nt.m_LocalRotation = t.m_LocalRotation;
                    nt.m_LocalScale = t.m_LocalScale;
                    dst.m_Transform = nt;
                    nc = nt;
                }
                else
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    Behaviour b = c as Behaviour;
                    if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                    pairs.Add(new KeyValuePair<Component, Component>(c, nc));
                }
                dst.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.gameObject.m_Destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cc.transform);
            }
            return dst;
        }

        private static void RegisterTree(GameObject go)
        {
            Register(go);
            foreach (Component c in go.m_Components) ComponentAdded(c);
            foreach (Transform child in go.transform.m_Children) RegisterTree(child.gameObject);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, UnityEngine.Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray()) DisableForDestroy(c as MonoBehaviour);
                foreach (GameObject g in tree)
                    foreach (Component c in g.m_Components.ToArray()) DestroyMessage(c as MonoBehaviour);
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                ForgetDestroyed();
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                MonoBehaviour mb = comp as MonoBehaviour;
                DisableForDestroy(mb);
                DestroyMessage(mb);
                comp.m_Destroyed = true;
                ForgetDestroyed();
                if (comp.m_GameObject != null) comp.m_GameObject.m_Components.RemoveAll(c => ReferenceEquals(c, comp));
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children) CollectTree(child.gameObject, tree);
        }

        private static void DisableForDestroy(MonoBehaviour mb)
        {
            if (mb == null || mb.m_Destroyed || !mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        private static void DestroyMessage(MonoBehaviour mb)
        {
            if (mb == null || mb.m_Destroyed || !mb.m_Awoken) return;
            CallMessage(mb, "OnDestroy");
        }

        // Drops the scripts marked destroyed, with their coroutines and Invoke timers.
        private static void ForgetDestroyed()
        {
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (Coroutine c in s_Coroutines) if (c.m_Owner.m_Destroyed) c.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Owner.m_Destroyed);
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in s_PendingDestroy.ToArray())
            {
                if (p.Value > UnityEngine.Time.time) continue;
                s_PendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        // ---------- scenes ----------
        internal static AsyncOperation RequestLevel(int index, bool additive) { return RequestLevel(SceneName(index), additive, index); }
        /// <summary>
        /// A name missing from SceneNames gives index -1, and an out-of-range index becomes its
        /// number as text through SceneName, yet the load still goes ahead and asks SceneBuilder
        /// for it; Unity logs an error and loads nothing for a scene not in the build settings.
        /// </summary>
        internal static AsyncOperation RequestLevel(string name, bool additive) { return RequestLevel(name, additive, Array.IndexOf(SceneNames, name)); }
        private static AsyncOperation RequestLevel(string name, bool additive, int index)
        {
            s_PendingLevel = name;
            s_PendingIndex = index;
            s_PendingAdditive = additive;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < SceneNames.Length ? SceneNames[index] : index.ToString();
        }

        /// <summary>Loads a scene now: destroys the root objects not kept by DontDestroyOnLoad and sets
        /// Application.loadedLevel/loadedLevelName (unless additive), asks SceneBuilder for the new
        /// roots, then runs their Awake/OnEnable and OnLevelWasLoaded.</summary>
        public static void LoadScene(string name, bool additive = false) { LoadScene(name, additive, Array.IndexOf(SceneNames, name)); }

        private static void LoadScene(string name, bool additive, int index)
        {
            if (!additive)
            {
                foreach (GameObject root in RootGameObjects())
                    if (!root.m_DontDestroyOnLoad && !root.m_Destroyed) DestroyNow(root);
            }
            if (!additive)
            {
                Application.s_LoadedLevelName = name;
                Application.s_LoadedLevel = index;
                UnityEngine.Time.s_LevelLoadTime = UnityEngine.Time.time;
            }
            HashSet<Object> before = new HashSet<Object>(s_GameObjects, ReferenceComparer.Instance);
            s_Deferring++;
            try
            {
                if (SceneBuilder != null) SceneBuilder(name);
                foreach (GameObject go in s_GameObjects.ToArray())
                    if (!before.Contains(go))
                        foreach (Component c in go.m_Components.ToArray()) BlankWiring.Wire(c);
            }
            finally { s_Deferring--; }
            foreach (GameObject go in s_GameObjects.ToArray())
                if (go.transform.parent == null && !before.Contains(go)) RefreshHierarchy(go);
            // As in the engine, the first scene of a run gets no OnLevelWasLoaded.
            if (s_SceneLoaded)
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.isActiveAndEnabled) CallMessage(mb, "OnLevelWasLoaded", (object)index);
            s_SceneLoaded = true;
        }

        // ---------- the frame ----------
        /// <summary>Runs one frame: Start (first time), FixedUpdate, Update, Invoke timers, coroutines,
        /// LateUpdate, end-of-frame coroutines, destroys, then a level load asked for in the frame.</summary>
        public static void Step()
        {
            UnityEngine.Time.Advance();
            Input.BeginFrame();

            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                CallMessage(mb, "Start");
            }
            while (UnityEngine.Time.s_FixedTime + UnityEngine.Time.fixedDeltaTime <= UnityEngine.Time.s_Time + 1E-05f)
            {
                UnityEngine.Time.s_FixedTime += UnityEngine.Time.fixedDeltaTime;
                UnityEngine.Time.s_InFixedUpdate = true;
                try { Broadcast("FixedUpdate"); }
                finally { UnityEngine.Time.s_InFixedUpdate = false; }
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            // No rendering happens between LateUpdate and these end-of-frame coroutines in this
            // stub, unlike Unity, where WaitForEndOfFrame resumes after the frame is rendered.
            RunCoroutines(true);
            RunDestroys();
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                AsyncOperation op = s_PendingOp;
                s_PendingLevel = null;
                LoadScene(level, s_PendingAdditive, s_PendingIndex);
                op.m_IsDone = true;
            }
        }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears the timers,
        /// coroutines, scene and clock, so a test can start a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject root in RootGameObjects()) DestroyNow(root);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_PendingLevel = null;
            s_PendingOp = null;
            s_Deferring = 0;
            s_SceneLoaded = false;
            Application.s_LoadedLevelName = "";
            Application.s_LoadedLevel = -1;
            Application.targetFrameRate = -1;
            Resources.ClearLoaded();
            UnityEngine.Time.Reset();
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                CallMessage(mb, message);
            }
        }

        /// <summary>Sends a message with no argument to every live, active and enabled script
        /// (e.g. OnApplicationPause/OnApplicationQuit from the host).</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                if (arg == null) CallMessage(mb, message); else CallMessage(mb, message, arg);
            }
        }

        /// <summary>Fills the serialized fields of a script that are still empty with blank objects, as
        /// if the editor had wired them (done by itself for scene roots that SceneBuilder builds).</summary>
        public static void WireBlankFields(Component component) { BlankWiring.Wire(component); }

        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
