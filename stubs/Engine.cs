// Stand-in for the Unity player loop; not a Unity API. The host registers a builder per scene and
// runs frames; this class keeps the scene's objects and makes the lifecycle calls (Awake, OnEnable,
// Start, FixedUpdate, Update, coroutines, InvokeRepeating, LateUpdate, OnDisable, OnDestroy),
// Instantiate's copies, Destroy at the end of the frame and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float next, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Assembly stubs = typeof(Engine).Assembly;
        static bool loading;
        static int offScene;
        static string pendingScene;
        internal static string sceneName = "";

        /// <summary>Length of one frame in unscaled seconds.</summary>
        public static float FrameStep = 1f / 60f;
        /// <summary>Exceptions thrown by scripts, logged and counted as Unity does.</summary>
        public static int Exceptions;

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>A GameObject that lives outside the scene: no lifecycle, not found by Find.</summary>
        public static GameObject Prefab(string name)
        {
            offScene++;
            try { return new GameObject(name); } finally { offScene--; }
        }

        public static void Run(float seconds)
        {
            // Every frame here lasts exactly FrameStep, unlike Unity, where frame lengths vary.
            // With the default 1/60, 0.5 seconds runs 30 frames, and a span under half a frame
            // runs none.
            for (int i = 0, n = (int)Math.Round(seconds / FrameStep); i < n; i++) Frame();
        }

        public static void Frame()
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.realtime += FrameStep;
            Time.delta = FrameStep * Time.timeScale;
            Time.now += Time.delta;
            Time.sinceLevelLoad += Time.delta;
            while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.now + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    StartPending();
                    CallAll("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally { Time.inFixed = false; }
            }
            StartPending();
            CallAll("Update");
            RunCoroutines();
            RunInvokes();
            CallAll("LateUpdate");
            EndOfFrame();
        }

        internal static void LoadScene(string name) => pendingScene = name;

        static void LoadNow(string name)
        {
            if (!builders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken) Call(mb, "OnDestroy");
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            Physics.Reset();
            RenderSettings.Reset();
            sceneName = name;
            Time.sinceLevelLoad = 0;
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parent == null && go.activeSelf) Activate(go);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = offScene == 0;
            if (go.inScene) sceneObjects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (!c.gameObject.inScene || c is not MonoBehaviour mb) return;
            behaviours.Add(mb);
            if (!loading && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; Call(mb, "OnEnable"); }
        }

        static void SetScene(GameObject go, bool inScene)
        {
            go.inScene = inScene;
            if (inScene)
            {
                sceneObjects.Add(go);
                behaviours.AddRange(go.components.OfType<MonoBehaviour>());
            }
            else
            {
                sceneObjects.Remove(go);
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) behaviours.Remove(mb);
            }
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, inScene);
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            Transform parent = go.transform.parent;
            if (parent != null && parent.gameObject.inScene != go.inScene)
            {
                if (!parent.gameObject.inScene) { if (wasActive && !loading) Deactivate(go); SetScene(go, false); return; }
                SetScene(go, true);
                wasActive = false;
            }
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.inScene || loading || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!mb.destroyed) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.inScene || loading) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.inScene || loading || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        internal static IEnumerable<GameObject> LiveObjects() => sceneObjects.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();

        internal static IEnumerable<Component> LiveComponents() =>
            LiveObjects().SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed);

        static void StartPending()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static void CallAll(string hook)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Call(mb, hook);
        }

        static void Call(MonoBehaviour mb, string hook)
        {
            mb.hooks ??= new Dictionary<string, Action>();
            if (!mb.hooks.TryGetValue(hook, out Action call))
            {
                MethodInfo m = Methods(mb.GetType(), hook).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m == null) call = null;
                else if (m.ReturnType == typeof(IEnumerator)) call = () => mb.StartCoroutine((IEnumerator)m.Invoke(mb, null));
                else call = (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
                mb.hooks[hook] = call;
            }
            if (call != null) Guard(call);
        }

        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException { InnerException: not null } t) e = t.InnerException;
                Exceptions++;
                Debug.LogException(e);
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>SendMessage: calls the method on every script of the object; false when none has it.</summary>
        internal static bool Send(GameObject go, string method, object value)
        {
            bool received = false;
            if (go.destroyed || (go.inScene && !go.activeInHierarchy)) return false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = Methods(mb.GetType(), method).FirstOrDefault(x =>
                {
                    ParameterInfo[] p = x.GetParameters();
                    return p.Length == 0 || (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value));
                });
                if (m == null || mb.destroyed) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                Guard(() => m.Invoke(mb, args));
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, such as a
            // nested coroutine, WaitForEndOfFrame or WaitForFixedUpdate, resumes it on the next
            // frame's pass. Unity instead waits for the nested coroutine to finish, or for the end
            // of the same frame or the next fixed step.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.NegativeInfinity;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || c.steppedFrame == Time.frameCount || Time.time < c.resumeAt) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add((owner, method, Time.time + time, rate));

        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var (owner, method, next, rate) = invokes[i];
                if (owner.destroyed || Time.time < next || !owner.gameObject.activeInHierarchy) continue;
                invokes[i] = (owner, method, next + rate, rate);
                MethodInfo m = Methods(owner.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) Guard(() => m.Invoke(owner, null));
            }
            invokes.RemoveAll(x => x.owner.destroyed);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => pendingDestroy.Add((obj, Time.time + delay));

        static void EndOfFrame()
        {
            List<(Object obj, float time)> due;
            while ((due = pendingDestroy.Where(p => p.time <= Time.time).ToList()).Count > 0)
            {
                pendingDestroy.RemoveAll(p => p.time <= Time.time);
                foreach (var (obj, _) in due) DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform given here falls to the last branch and is only marked destroyed, unlike
            // Unity, which refuses to destroy a Transform component and logs an error.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                    if (mb.awoken) Call(mb, "OnDestroy");
                go.transform.parent?.children.Remove(go.transform);
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    if (t.gameObject.inScene) SetScene(t.gameObject, false);
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
            }
            else if (obj is Component c && c is not Transform)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    StopCoroutines(mb);
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy with its components and their serialized fields;
        /// references inside the copied hierarchy point at the copy.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            offScene++;
            try { root = CloneTree(source, map); }
            finally { offScene--; }
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, map);
            SetScene(root, true);
            if (root.activeSelf) Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    // Fields of types in the stubs' own assembly are copied even when they are
                    // private and lack SerializeField. Unity's Instantiate copies only public or
                    // SerializeField fields, the rule kept here for every other assembly.
                    if (t.Assembly != stubs && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return value;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                // Dictionaries are copied entry by entry, whereas Unity does not serialize
                // dictionary fields, so its Instantiate gives the clone none of these entries.
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(d.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = CopyValue(e.Value, map);
                    return nd;
                case IList l when value.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            Type type = value.GetType();
            // A delegate field keeps the very same delegate in the copy, unlike Unity's
            // Instantiate, which does not serialize delegates.
            if (type.IsValueType || !type.IsSerializable || value is Delegate) return value;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
