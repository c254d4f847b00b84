// Stand-in for the Unity player loop, and the handle the host and the tests drive it by: scenes registered with a
// builder, frames of 1/50 s (FixedUpdate and physics, Update, coroutines, LateUpdate, then destroys and scene loads),
// Unity's messages called by reflection, Instantiate as a deep copy, prefabs, input, and a reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances the clocks by exactly this much, whatever real time passes, where
        /// Unity's frame length follows the real clock; runs are therefore repeatable frame for
        /// frame.
        /// </summary>
        public const float FrameSeconds = 0.02f;

        class SceneEntry
        {
            public string name;
            public Action build;
        }

        enum WaitKind { NextFrame, Seconds, EndOfFrame, Until }

        class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public Coroutine handle;
            public WaitKind wait;
            public double resumeAt;
            public object waitFor;
            public int yieldFrame;
            public int yieldSerial;
            public bool stopped;
        }

        class InvokeState
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly HashSet<Component> pendingSet = new HashSet<Component>();
        static int deferDepth;
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static CoroutineState running;
        static readonly List<InvokeState> invokes = new List<InvokeState>();
        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static readonly Dictionary<string, int> sceneNames = new Dictionary<string, int>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<KeyValuePair<int, AsyncOperation>> loads = new List<KeyValuePair<int, AsyncOperation>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static double fixedAccumulator;
        static int phaseSerial;

        public static string ActiveSceneName { get; private set; }
        public static int ActiveSceneIndex { get; private set; } = -1;
        public static bool QuitRequested { get; private set; }

        // Raised when the tests reset the engine; stubs with static state clear it here.
        public static event Action OnReset;

        // Raised once each frame after the Update calls.
        public static event Action FrameUpdated;

        // One line of what a player would see or hear.
        public static void Out(string line)
        {
            Console.Out.WriteLine(line);
        }

        // ---- host and test API -------------------------------------------------------------------------------

        public static void RegisterScene(string name, Action build, params string[] aliases)
        {
            int index;
            if (!sceneNames.TryGetValue(name, out index))
            {
                index = scenes.Count;
                scenes.Add(new SceneEntry { name = name });
            }
            scenes[index].build = build;
            sceneNames[name] = index;
            foreach (string alias in aliases)
                sceneNames[alias] = index;
        }

        public static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
                throw new ArgumentException("Scene '" + name + "' is not registered");
            DoLoad(index);
        }

        public static IEnumerable<GameObject> SceneObjects
        {
            get { return LiveObjects(); }
        }

        public static void MakePrefab(GameObject go)
        {
            go.assetRoot = true;
        }

        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        public static void SetLayerName(int layer, string layerName)
        {
            LayerMask.names[layer] = layerName;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Input.SetKey(key, pressed);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        public static void LoadPrefs()
        {
            PlayerPrefs.Load();
        }

        public static IEnumerable<KeyValuePair<string, object>> Prefs
        {
            get { return PlayerPrefs.All; }
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        // A clean engine: no objects (kept ones too), time at 0, empty prefs and input, stubs' static state cleared.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            pendingWake.Clear();
            pendingSet.Clear();
            startQueue.Clear();
            destroys.Clear();
            coroutines.Clear();
            running = null;
            invokes.Clear();
            loads.Clear();
            resources.Clear();
            deferDepth = 0;
            fixedAccumulator = 0;
            phaseSerial = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Random.Reseed(0);
            ActiveSceneName = null;
            ActiveSceneIndex = -1;
            QuitRequested = false;
            if (OnReset != null)
                OnReset();
        }

        // ---- the frame ---------------------------------------------------------------------------------------

        public static void Step()
        {
            Time.unscaledDelta = FrameSeconds;
            Time.realNow += FrameSeconds;
            Time.frameDelta = FrameSeconds * Time.timeScale;
            Input.BeginFrame();
            RunStarts();
            Time.timeNow += Time.frameDelta;
            fixedAccumulator = Math.Min(fixedAccumulator + Time.frameDelta, Time.maximumDeltaTime);
            // With the frame length fixed, the number of fixed steps is exact: at timeScale 1 and
            // a 0.02 s fixed step one runs each frame; at timeScale 0.5 the accumulator gains 0.01
            // per frame and reaches 0.02 on every second frame. The small tolerance keeps float
            // rounding from dropping a step.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTimeNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            RunStarts();
            Broadcast("Update");
            UpdateBuiltIns();
            if (FrameUpdated != null)
            {
                try
                {
                    FrameUpdated();
                }
                catch (Exception e)
                {
                    LogException(e, null, "FrameUpdated");
                }
            }
            RunInvokes();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            // Nothing is rendered, so coroutines waiting on WaitForEndOfFrame resume right after
            // LateUpdate, where Unity resumes them after the frame is drawn.
            RunCoroutines(true);
            ProcessDestroys();
            ProcessLoads();
            Time.frameCount++;
        }

        static void RunStarts()
        {
            bool progress = true;
            while (progress)
            {
                progress = false;
                for (int i = 0; i < startQueue.Count; i++)
                {
                    MonoBehaviour mb = startQueue[i];
                    if (mb.destroyed || mb.started)
                    {
                        startQueue.RemoveAt(i--);
                        continue;
                    }
                    if (!mb.live)
                        continue;
                    mb.started = true;
                    startQueue.RemoveAt(i--);
                    progress = true;
                    object result = CallMessage(mb, "Start");
                    if (result is IEnumerator routine)
                        StartCoroutine(mb, routine, false);
                }
            }
        }

        static List<MonoBehaviour> LiveBehaviours(bool startedOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy && !go.IsAsset)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.live && (mb.started || !startedOnly))
                            list.Add(mb);
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours(true))
                if (mb.live && !mb.destroyed)
                    CallMessage(mb, message);
        }

        static void UpdateBuiltIns()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsAsset)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour || !c.awoken || c.destroyed || !c.IsEnabledForEngine)
                        continue;
                    try
                    {
                        c.EngineUpdate();
                    }
                    catch (Exception e)
                    {
                        LogException(e, c, "EngineUpdate");
                    }
                }
            }
        }

        // ---- objects and their life ----------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(go => !go.destroyed && !go.IsAsset).ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found;
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transformComponent, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.owner);
            foreach (Transform c in t.children.ToArray())
                AddSubtree(c, list);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent asking for invalid type " + type.Name);
            if (type == typeof(Transform))
                return go.transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && go.GetComponent(needed) == null)
                        AddComponent(go, needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            Refresh(c);
            return c;
        }

        static void AddPending(Component c)
        {
            if (pendingSet.Add(c))
                pendingWake.Add(c);
        }

        static void WakePending()
        {
            while (pendingWake.Count > 0)
            {
                List<Component> list = pendingWake.ToList();
                pendingWake.Clear();
                pendingSet.Clear();
                foreach (Component c in list)
                    Refresh(c);
            }
        }

        // Brings a component's messages up to date with its object's active state and its enabled state: Awake once
        // when the object is first active, OnEnable/OnDisable as it goes live or not, and a place in the Start queue.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.owner == null || c.owner.destroyed)
                return;
            if (deferDepth > 0)
            {
                AddPending(c);
                return;
            }
            GameObject go = c.owner;
            bool active = go.activeInHierarchy && !go.IsAsset;
            if (!c.awoken)
            {
                if (!active)
                    return;
                c.awoken = true;
                try
                {
                    c.EngineAwake();
                }
                catch (Exception e)
                {
                    LogException(e, c, "Awake");
                }
                if (c is MonoBehaviour awakened)
                    CallMessage(awakened, "Awake");
                if (c.destroyed || go.destroyed)
                    return;
                active = go.activeInHierarchy && !go.IsAsset;
            }
            bool should = active && c.IsEnabledForEngine;
            if (should && !c.live)
            {
                c.live = true;
                if (c is MonoBehaviour mb)
                {
                    CallMessage(mb, "OnEnable");
                    if (!mb.started && !mb.queuedStart)
                    {
                        mb.queuedStart = true;
                        startQueue.Add(mb);
                    }
                }
            }
            else if (!should && c.live)
            {
                c.live = false;
                if (c is MonoBehaviour mb)
                    CallMessage(mb, "OnDisable");
            }
        }

        internal static void ChangeActive(GameObject go, bool value)
        {
            List<GameObject> sub = Subtree(go);
            bool[] before = sub.Select(g => g.activeInHierarchy).ToArray();
            go.activeSelfFlag = value;
            ApplyActivation(sub, before);
        }

        static void ApplyActivation(List<GameObject> sub, bool[] before)
        {
            for (int i = 0; i < sub.Count; i++)
            {
                GameObject g = sub[i];
                if (g.destroyed || g.activeInHierarchy == before[i])
                    continue;
                if (!g.activeInHierarchy)
                    StopCoroutinesOf(g);
                foreach (Component c in g.components.ToArray())
                    Refresh(c);
            }
        }

        internal static void Reparent(Transform t, Transform p, bool worldPositionStays)
        {
            if (Object.IsNull(p))
                p = null;
            if (ReferenceEquals(p, t.parentTransform))
                return;
            if (p != null && p.IsChildOf(t))
            {
                Debug.LogError("Cannot make " + t.name + " a child of its own child " + p.name);
                return;
            }
            List<GameObject> sub = Subtree(t.owner);
            bool[] before = sub.Select(g => g.activeInHierarchy).ToArray();
            Vector3 wp = t.position, ws = t.lossyScale;
            Quaternion wr = t.rotation;
            if (t.parentTransform != null)
                t.parentTransform.children.Remove(t);
            t.parentTransform = p;
            if (p != null)
                p.children.Add(t);
            if (worldPositionStays)
            {
                t.position = wp;
                t.rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                t.localScl = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
            ApplyActivation(sub, before);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
                return;
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeNow + t));
        }

        static void ProcessDestroys()
        {
            List<KeyValuePair<Object, double>> due = destroys.Where(d => d.Value <= Time.timeNow + 1e-6).ToList();
            destroys.RemoveAll(d => d.Value <= Time.timeNow + 1e-6);
            foreach (KeyValuePair<Object, double> d in due)
                DestroyNow(d.Key);
            objects.RemoveAll(go => go.destroyed);
            destroys.RemoveAll(d => Object.IsNull(d.Key));
        }

        static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            if (obj is GameObject go)
            {
                List<GameObject> sub = Subtree(go);
                foreach (GameObject g in sub)
                    foreach (Component c in g.components.ToArray())
                        Retire(c);
                foreach (GameObject g in sub)
                {
                    foreach (Component c in g.components.ToArray())
                        Bury(c);
                    g.destroyed = true;
                }
                if (go.transformComponent.parentTransform != null)
                    go.transformComponent.parentTransform.children.Remove(go.transformComponent);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                Retire(comp);
                Bury(comp);
                comp.owner.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c.live)
            {
                c.live = false;
                if (c is MonoBehaviour mb)
                    CallMessage(mb, "OnDisable");
            }
        }

        static void Bury(Component c)
        {
            if (c.destroyed)
                return;
            if (c.awoken && c is MonoBehaviour mb)
                CallMessage(mb, "OnDestroy");
            c.destroyed = true;
            foreach (CoroutineState st in coroutines)
                if (ReferenceEquals(st.owner, c))
                    Finish(st);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        // ---- Instantiate ----------------------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = original.ShallowCopy();
                copy.destroyed = false;
                Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopyAllFields(original, copy, none, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            deferDepth++;
            try
            {
                clone = CloneTree(src, null, map);
                foreach (KeyValuePair<object, object> kv in map.ToList())
                    if (kv.Key is Component sc && !(sc is Transform))
                        CopyComponent(sc, (Component)kv.Value, map);
                clone.name = src.name + "(Clone)";
                Transform t = clone.transformComponent;
                if (position.HasValue)
                {
                    t.localPos = position.Value;
                    t.localRot = rotation.Value;
                }
                else
                {
                    t.localPos = src.transform.position;
                    t.localRot = src.transform.rotation;
                    t.localScl = src.transform.lossyScale;
                }
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth == 0)
                WakePending();
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            GameObject go = src.transformComponent is RectTransform
                ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transformComponent] = go.transformComponent;
            Transform t = go.transformComponent;
            t.localPos = src.transformComponent.localPos;
            t.localRot = src.transformComponent.localRot;
            t.localScl = src.transformComponent.localScl;
            if (parent != null)
            {
                t.parentTransform = parent.transformComponent;
                parent.transformComponent.children.Add(t);
            }
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = go;
                go.components.Add(nc);
                map[c] = nc;
                AddPending(nc);
            }
            foreach (Transform child in src.transformComponent.children.ToArray())
                CloneTree(child.owner, go, map);
            return go;
        }

        static bool IsCoreBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        static bool IsStubType(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb)
                ((Behaviour)dst).enabledFlag = sb.enabledFlag;
            CopyAllFields(src, dst, map, false);
        }

        // Copies what Unity would serialize: for the game's own types the public and [SerializeField] fields of
        // serializable types; for the stand-ins' types every field not marked [NonSerialized].
        static void CopyAllFields(object src, object dst, Dictionary<object, object> map, bool everything)
        {
            for (Type t = src.GetType(); !IsCoreBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (everything ? !f.IsNotSerialized : ShouldCopy(f, t))
                        f.SetValue(dst, DeepCopy(f.GetValue(src), map, 0));
        }

        static bool ShouldCopy(FieldInfo f, Type declaring)
        {
            if (f.IsLiteral || f.IsNotSerialized)
                return false;
            if (IsStubType(declaring))
                return true;
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                return false;
            return IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type ft)
        {
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))
                return true;
            if (ft.IsArray)
                return ft.GetArrayRank() == 1 && IsSerializable(ft.GetElementType());
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(ft.GetGenericArguments()[0]);
            if (ft.IsValueType && ft.Namespace == "UnityEngine")
                return true;
            return ft.IsSerializable && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft)
                && ft.Assembly != typeof(object).Assembly && (ft.Namespace == null || !ft.Namespace.StartsWith("System"));
        }

        static object DeepCopy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
                return null;
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is Delegate || depth > 10)
                return value;
            if (value is Array arr)
            {
                Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    na.SetValue(DeepCopy(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (vt.IsGenericType)
            {
                Type def = vt.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList nl = (IList)Activator.CreateInstance(vt);
                    foreach (object item in (IList)value)
                        nl.Add(DeepCopy(item, map, depth + 1));
                    return nl;
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary nd = (IDictionary)Activator.CreateInstance(vt);
                    foreach (DictionaryEntry e in (IDictionary)value)
                        nd[e.Key] = DeepCopy(e.Value, map, depth + 1);
                    return nd;
                }
                if (def == typeof(HashSet<>))
                    return Activator.CreateInstance(vt, value);
            }
            if (vt.IsValueType)
                return value;
            bool stub = IsStubType(vt);
            if (!stub && !IsSerializable(vt))
                return value;
            object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
            for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (stub ? !f.IsNotSerialized : ShouldCopy(f, t))
                        f.SetValue(copy, DeepCopy(f.GetValue(value), map, depth + 1));
            return copy;
        }

        // ---- coroutines and Invoke ----------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, bool checkActive)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine routine is null");
                return null;
            }
            if (checkActive && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            CoroutineState st = new CoroutineState { owner = owner, routine = routine, handle = new Coroutine() };
            coroutines.Add(st);
            Advance(st);
            return st.handle;
        }

        static void Advance(CoroutineState st)
        {
            if (st.stopped)
            {
                Finish(st);
                return;
            }
            bool more;
            CoroutineState previous = running;
            running = st;
            try
            {
                more = st.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e, st.owner, "coroutine");
                more = false;
            }
            finally
            {
                running = previous;
            }
            if (!more || st.stopped || st.owner.destroyed)
            {
                Finish(st);
                return;
            }
            object y = st.routine.Current;
            st.yieldFrame = Time.frameCount;
            st.yieldSerial = phaseSerial;
            st.waitFor = null;
            st.wait = WaitKind.NextFrame;
            if (y is WaitForSeconds ws)
            {
                st.wait = WaitKind.Seconds;
                st.resumeAt = Time.timeNow + ws.seconds;
            }
            else if (y is WaitForEndOfFrame)
                st.wait = WaitKind.EndOfFrame;
            else if (y is Coroutine || y is AsyncOperation || y is WWW)
            {
                st.wait = WaitKind.Until;
                st.waitFor = y;
            }
            else if (y is IEnumerator nested)
            {
                st.wait = WaitKind.Until;
                st.waitFor = StartCoroutine(st.owner, nested, false);
            }
        }

        static bool Satisfied(object waitFor)
        {
            if (waitFor is Coroutine c)
                return c.isDone;
            if (waitFor is AsyncOperation a)
                return a.isDone;
            if (waitFor is WWW w)
                return w.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            phaseSerial++;
            foreach (CoroutineState st in coroutines.ToArray())
            {
                if (st.handle.isDone)
                    continue;
                if (st.stopped || Object.IsNull(st.owner))
                {
                    Finish(st);
                    continue;
                }
                bool earlierFrame = st.yieldFrame < Time.frameCount;
                bool resume;
                if (endOfFrame)
                    resume = st.wait == WaitKind.EndOfFrame && st.yieldSerial < phaseSerial;
                else if (st.wait == WaitKind.NextFrame)
                    resume = earlierFrame;
                else if (st.wait == WaitKind.Seconds)
                    resume = earlierFrame && Time.timeNow >= st.resumeAt - 1e-6;
                else if (st.wait == WaitKind.Until)
                    resume = earlierFrame && Satisfied(st.waitFor);
                else
                    resume = false;
                if (resume)
                    Advance(st);
            }
            coroutines.RemoveAll(s => s.handle.isDone);
        }

        static void Finish(CoroutineState st)
        {
            st.stopped = true;
            st.handle.isDone = true;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine handle)
        {
            bool all = routine == null && handle == null;
            foreach (CoroutineState st in coroutines.ToArray())
            {
                if (!ReferenceEquals(st.owner, owner) || st.handle.isDone)
                    continue;
                if (all || ReferenceEquals(st.routine, routine) || ReferenceEquals(st.handle, handle))
                {
                    st.stopped = true;
                    if (st != running)
                        Finish(st);
                }
            }
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (CoroutineState st in coroutines.ToArray())
                if (ReferenceEquals(st.owner.owner, go))
                {
                    st.stopped = true;
                    if (st != running)
                        Finish(st);
                }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeState { owner = owner, method = method, due = Time.timeNow + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeState inv in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv) || inv.due > Time.timeNow + 1e-6)
                    continue;
                invokes.Remove(inv);
                if (Object.IsNull(inv.owner))
                    continue;
                if (FindMethods(inv.owner.GetType(), inv.method).Any(m => m.GetParameters().Length == 0))
                    CallMessage(inv.owner, inv.method);
                else
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- messages --------------------------------------------------------------------------------------------

        static MethodInfo[] FindMethods(Type type, string name)
        {
            MethodInfo[] found;
            if (methodCache.TryGetValue((type, name), out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; !IsCoreBase(t); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition));
            found = list.ToArray();
            methodCache[(type, name)] = found;
            return found;
        }

        static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : InvokeMethod(mb, m, null);
        }

        static object InvokeMethod(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e, mb, m.Name);
                return null;
            }
        }

        static bool TryArgument(MethodInfo m, object value, bool hasValue, out object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            args = null;
            if (ps.Length == 0)
                return true;
            if (ps.Length != 1 || !hasValue)
                return false;
            Type pt = ps[0].ParameterType;
            if (value == null)
            {
                args = new object[] { null };
                return !pt.IsValueType;
            }
            if (pt.IsInstanceOfType(value))
            {
                args = new[] { value };
                return true;
            }
            if (value is IConvertible && (pt.IsPrimitive || pt.IsEnum))
            {
                try
                {
                    args = new[] { Convert.ChangeType(value, pt) };
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!go.activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed)
                    continue;
                MethodInfo[] candidates = FindMethods(mb.GetType(), name).OrderByDescending(m => m.GetParameters().Length).ToArray();
                foreach (MethodInfo m in candidates)
                {
                    object[] args;
                    if (!TryArgument(m, value, hasValue, out args))
                        continue;
                    received = true;
                    InvokeMethod(mb, m, args);
                    break;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Physics messages reach every awake script on the object, disabled ones included, as in Unity.
        internal static void SendPhysicsMessage(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.awoken)
                    continue;
                foreach (MethodInfo m in FindMethods(mb.GetType(), name).OrderByDescending(x => x.GetParameters().Length))
                {
                    object[] args;
                    if (!TryArgument(m, arg, true, out args))
                        continue;
                    InvokeMethod(mb, m, args);
                    break;
                }
            }
        }

        internal static void LogException(Exception e, Object context, string where)
        {
            // Only the exception's type, message and first stack frame are printed, to standard
            // error, rather than Unity's full trace in its console.
            string frame = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine("  in " + (context == null ? "" : context.GetType().Name + ".") + where + " " + frame);
        }

        // ---- scenes ------------------------------------------------------------------------------------------------

        internal static int SceneIndex(string name)
        {
            int index;
            return name != null && sceneNames.TryGetValue(name, out index) ? index : -1;
        }

        internal static AsyncOperation RequestLoad(int index, bool async)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings");
                return async ? new AsyncOperation { progressValue = 1f, done = true } : null;
            }
            AsyncOperation op = async ? new AsyncOperation() : null;
            loads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        // A sync load happens at the end of the frame it was asked in; an async one reports progress over a few frames first.
        static void ProcessLoads()
        {
            if (loads.Count == 0)
                return;
            KeyValuePair<int, AsyncOperation> next = loads[0];
            AsyncOperation op = next.Value;
            if (op != null && op.progressValue < 0.9f)
            {
                // Progress climbs 0.25 per frame up to 0.9 and the load then happens: 0.25, 0.5,
                // 0.75, 0.9, then the scene loads on the fifth call. allowSceneActivation is never
                // read, so, unlike Unity, which holds the load at 0.9 while it is false, the scene
                // always activates.
                op.progressValue = Math.Min(0.9f, op.progressValue + 0.25f);
                return;
            }
            loads.RemoveAt(0);
            DoLoad(next.Key);
            if (op != null)
            {
                op.progressValue = 1f;
                op.done = true;
            }
        }

        static void DoLoad(int index)
        {
            foreach (GameObject root in objects.ToList())
                if (!root.destroyed && root.transformComponent.parentTransform == null && !root.keep && !root.assetRoot)
                    DestroyNow(root);
            objects.RemoveAll(go => go.destroyed);
            destroys.RemoveAll(d => Object.IsNull(d.Key));
            ActiveSceneName = scenes[index].name;
            ActiveSceneIndex = index;
            // Prints a line for the host's output, which Unity does not do on a scene load.
            Out("Scene loaded: " + ActiveSceneName);
            deferDepth++;
            try
            {
                scenes[index].build();
            }
            catch (Exception e)
            {
                LogException(e, null, "building scene " + ActiveSceneName);
            }
            finally
            {
                deferDepth--;
            }
            WakePending();
        }

        internal static void Quit()
        {
            if (QuitRequested)
                return;
            foreach (MonoBehaviour mb in LiveBehaviours(false))
                CallMessage(mb, "OnApplicationQuit");
            try
            {
                PlayerPrefs.Save();
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs could not be saved: " + e.Message);
            }
            Out("Application.Quit");
            // Unlike a player, nothing closes: objects stay and Step still runs if called; only
            // Wait stops stepping once this flag is set.
            QuitRequested = true;
        }
    }
}
