// Stand-in for the Unity engine (written for this project, not Unity's code): the player loop on
// a simulated clock, script messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, fixedNow;
        internal static bool inFixedStep;
        public static float time => (float)(inFixedStep ? fixedNow : now);
        /// <summary>
        /// In this stub it follows the simulated clock, unlike Unity, which reports wall-clock time
        /// since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)now;
        /// <summary>
        /// Outside a fixed step it is always 1/60 here, because each Step advances the clock by
        /// FrameTime; Unity measures each frame's real length and scales it by timeScale.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : Engine.FrameTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>The host's handle on the player loop: one call a frame, 60 frames a second.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int deferAwake;

        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            deferAwake = 0;
            quitRequested = false;
            Time.now = Time.fixedNow = 0;
            Time.frameCount = 0;
            SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            Cursor.lockState = CursorLockMode.None;
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
            AudioListener.volume = 1f;
            Physics.queriesHitBackfaces = false;
            InputSystem.InputSystem.Reset();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        /// <summary>One frame: scene operations, input, Start, fixed steps with physics, Update,
        /// coroutines, LateUpdate, rendering, end-of-frame coroutines, then the pending Destroys.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.now += FrameTime;
            SceneManager.ProcessOperations();
            InputSystem.InputSystem.OnFrameStart();
            RunStarts();
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                finally { Time.inFixedStep = false; }
            }
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Camera.RenderFrame();
            RunCoroutines(true);
            // Pending Destroys are carried out only after rendering and the end-of-frame
            // coroutines in this stub, whereas Unity finishes them after Update and before
            // rendering.
            ProcessDestroys();
        }

        static void RunStarts()
        {
            while (true)
            {
                var ready = pendingStart.Where(mb => mb.destroyed || mb.isActiveAndEnabled).ToList();
                if (ready.Count == 0) return;
                foreach (var mb in ready)
                {
                    pendingStart.Remove(mb);
                    if (mb.destroyed || mb.started) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, message, args);
        }

        static MethodInfo FindMessage(Type type, string name, int argc)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return messages[(type, name)] = m;
        }

        /// <summary>Calls a message by name whatever its access; an exception is logged, as Unity does.</summary>
        public static bool Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, args);
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (deferAwake > 0 || SceneManager.building != null) g.awaitingAwake = true;
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!c.gameObject.awaitingAwake && c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        /// <summary>Awake and OnEnable for objects created while a scene was built or copied.</summary>
        internal static void AwakenAll(IEnumerable<GameObject> created)
        {
            var list = created.ToList();
            foreach (GameObject g in list) g.awaitingAwake = false;
            foreach (GameObject g in list)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var mb in g.GetComponents<MonoBehaviour>()) if (!mb.destroyed) Activate(mb);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.awaitingAwake || g.destroyed || was == g.activeInHierarchy) return;
            foreach (var mb in g.GetComponents<MonoBehaviour>())
            {
                if (g.activeInHierarchy) Activate(mb);
                else
                {
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        internal static IEnumerable<T> ActiveComponents<T>() => ActiveObjects().SelectMany(g => g.GetComponents<T>());

        internal static RectTransform MakeRect(GameObject g)
        {
            Transform old = g.transform;
            if (old is RectTransform r) return r;
            var rect = new RectTransform { gameObject = g, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rect.parentRef = old.parentRef;
            if (old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = rect;
            foreach (Transform c in old.children) { c.parentRef = rect; rect.children.Add(c); }
            g.components[0] = rect;
            return rect;
        }

        // ---- Destroy ----

        static void ProcessDestroys()
        {
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o.destroyAt > Time.time + 1e-5f) continue;
                pendingDestroy.Remove(o);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                var all = Subtree(g).ToList();
                foreach (GameObject x in all)
                    foreach (var mb in x.GetComponents<MonoBehaviour>())
                        if (mb.awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
                foreach (GameObject x in all)
                    foreach (var mb in x.GetComponents<MonoBehaviour>())
                        if (mb.awoken) Send(mb, "OnDestroy");
                g.transform.parentRef?.children.Remove(g.transform);
                foreach (GameObject x in all)
                {
                    foreach (Component c in x.components) { c.destroyed = true; RemoveBehaviour(c); }
                    x.destroyed = true;
                    objects.Remove(x);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                RemoveBehaviour(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
                if (obj is Material) Material.live--;
            }
        }

        static void RemoveBehaviour(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Remove(mb);
            pendingStart.Remove(mb);
            StopCoroutines(mb);
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(co);
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { StopCoroutine(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner)) { StopCoroutine(co); continue; }
                bool ready = co.waitingOn switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time >= co.resumeAt - 1e-5f,
                    Coroutine other => !endOfFrame && other.done,
                    _ => !endOfFrame && Time.frameCount > co.yieldFrame,
                };
                if (ready) Advance(co);
            }
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // An asset such as a Material comes back as the very same object in this stub, since
            // CloneValue finds nothing in the empty map to swap it for; Unity returns a new copy.
            if (!(original is GameObject) && !(original is Component))
                return (T)CloneValue(original, new Dictionary<Object, Object>(), true);
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            deferAwake++;
            try
            {
                GameObject copy = CloneHierarchy(source, null, map, created);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                else
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localRotation = source.transform.rotation;
                    copy.transform.localScale = source.transform.lossyScale;
                }
            }
            finally { deferAwake--; }
            if (deferAwake == 0 && SceneManager.building == null) AwakenAll(created);
            return (T)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            created.Add(copy);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform sr) ((RectTransform)ct).sizeDelta = sr.sizeDelta;
            if (parent != null) ct.SetParent(parent, false);
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                copy.components.Add(nc);
                ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children) CloneHierarchy(child.gameObject, ct, map, created);
            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType ? !f.IsNotSerialized : IsSerialized(f))
                        f.SetValue(to, CloneValue(f.GetValue(from), map, engineType));
            }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly && t.IsValueType || (t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && !t.IsAbstract);
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, bool engineType)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case UnityEventBase e: return e.Clone();
                case Delegate _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, engineType), i);
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Assembly == typeof(Object).Assembly && t.IsValueType) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CloneValue(item, map, engineType));
                return list;
            }
            if (!t.IsValueType && !t.IsDefined(typeof(SerializableAttribute))) return v;
            object copy = t.IsValueType ? v : (t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t));
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(copy, CloneValue(f.GetValue(v), map, engineType));
            return copy;
        }
    }
}
