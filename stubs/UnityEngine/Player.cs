// The host's side of the Unity stand-in: what the Unity player does between the scripts (object
// registry, messages, coroutines, invokes, destroys, scene loads, the frame loop). A host, the
// start or a test, drives it with Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        static string[] s_scenes = new string[0];
        public static string[] Scenes { get { return s_scenes; } set { s_scenes = value ?? new string[0]; SceneManager.ScenesChanged(); } }
        public static string DataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data");
        public static string PersistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static bool QuitRequested { get; set; }

        internal static event Action ResetHooks;
        internal static event Action FixedStepHooks;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static float s_fixedAccumulator;
        static bool s_inFrame;

        class Invocation { public MonoBehaviour Owner; public string Method; public float Time; }

        // Runs one frame of the player loop, then advances Time.
        public static void Frame(float deltaTime)
        {
            s_inFrame = true;
            Input.BeginFrame();
            Time.BeginFrame(deltaTime);
            RunStarts();
            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Time.m_inFixed = true;
                Broadcast("FixedUpdate");
                FixedStepHooks?.Invoke();
                Time.m_inFixed = false;
                TickCoroutines(Wait.FixedUpdate);
            }
            RunStarts();
            Broadcast("Update");
            TickCoroutines(Wait.Frame);
            TickInvokes();
            Broadcast("LateUpdate");
            Rendering.RenderLoop.Run();
            // OnGUI is sent once per frame here, with no GUI event. Unity calls it several times a
            // frame: at least once for layout, once for repaint, and again for each input event.
            Broadcast("OnGUI");
            TickCoroutines(Wait.EndOfFrame);
            // Destroys scheduled through ScheduleDestroy are carried out here, after LateUpdate,
            // the render loop and OnGUI. Unity instead carries out a Destroy after the current
            // Update loop and before rendering.
            EndOfFrame();
            Time.EndFrame();
            s_inFrame = false;
        }

        // Forgets every object and all state, as a fresh start of the player.
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) MarkDestroyed(go);
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroys.Clear();
            s_fixedAccumulator = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SceneManager.Reset();
            Application.ResetEvents();
            ResetHooks?.Invoke();
        }

        internal static IEnumerable<GameObject> AllObjects() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                InitSerializedFields(mb, 0);
                s_behaviours.Add(mb);
            }
            if (!c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.m_awake)
            {
                c.m_awake = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.m_destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
                if (!c.m_destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform.m_children.ToArray()) Activated(child.gameObject);
        }

        internal static void Deactivating(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                if (c is Behaviour b && b.enabled && c.m_awake && !c.m_destroyed) Send(c, "OnDisable");
            }
            foreach (Transform child in go.transform.m_children.ToArray()) Deactivating(child.gameObject);
        }

        // Unity's serializer gives fields of serializable types a value before Awake.
        static void InitSerializedFields(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                             && ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        value = Activator.CreateInstance(ft);
                        InitSerializedFields(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsAbstract);
                if (found != null) break;
            }
            s_methods[key] = found;
            return found;
        }

        // Calls a message by name on one component, like Unity. An exception is logged.
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) m = args.Length > 0 ? FindMethod(c.GetType(), message, 0) : null;
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? new object[0] : args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, message);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Sends a message to every awake, enabled behaviour on an active object.
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_started && IsRunning(mb)) Send(mb, message, args);
        }

        static bool IsRunning(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_awake && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started || !IsRunning(mb)) continue;
                mb.m_started = true;
                Send(mb, "Start");
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awake && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        // Coroutines

        internal enum Wait { None, Frame, FixedUpdate, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_coroutines.Where(c => c.Owner == (object)owner && which(c)).ToArray())
            {
                co.Done = true;
                s_coroutines.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.Waiting = current;
                co.Kind = current is WaitForEndOfFrame ? Wait.EndOfFrame : current is WaitForFixedUpdate ? Wait.FixedUpdate : Wait.Frame;
                co.FromFrame = Time.frameCount;
                co.FromInFrame = s_inFrame;
                if (current is WaitForSeconds w) co.Until = Time.time + w.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            s_coroutines.Remove(co);
        }

        static void TickCoroutines(Wait kind)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.Done || co.Kind != kind) continue;
                if (co.Owner.m_destroyed || !co.Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (!Ready(co)) continue;
                Step(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.Kind == Wait.EndOfFrame) return true;
            if (co.FromFrame == Time.frameCount && co.FromInFrame && co.Kind == Wait.Frame) return false;
            switch (co.Waiting)
            {
                case WaitForSeconds w: return Time.time >= co.Until;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            s_invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + delay });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Any(i => i.Owner == (object)owner && i.Method == method);
        }
        static void TickInvokes()
        {
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (inv.Owner.m_destroyed) { s_invokes.Remove(inv); continue; }
                if (Time.time < inv.Time) continue;
                s_invokes.Remove(inv);
                // Send drops a method name that matches no method on the behaviour without any
                // message. Unity logs an error saying the invoked method couldn't be called.
                Send(inv.Owner, inv.Method);
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void EndOfFrame()
        {
            float now = Time.time + Time.deltaTime;
            foreach (var d in s_destroys.ToArray())
            {
                if (d.Value > now) continue;
                s_destroys.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            SceneManager.ProcessPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                Deactivating(go);
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                    if (c.m_awake && c is MonoBehaviour) Send(c, "OnDestroy");
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.enabled && c.m_awake && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                if (c.m_awake && c is MonoBehaviour) Send(c, "OnDestroy");
                c.m_gameObject.m_components.Remove(c);
                Forget(c);
            }
            else if (obj != null) obj.m_destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_components) Forget(c);
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        static void Forget(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Remove(mb);
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        // Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays = true, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour mb) s_behaviours.Add(mb);
            clone.m_activeSelf = source.m_activeSelf;
            Activated(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.m_activeSelf = false;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            if (source.transform.GetType() != typeof(Transform)) go.AddComponent(source.transform.GetType());
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform) { map[c] = go.transform; continue; }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.m_activeSelf = child.gameObject.m_activeSelf;
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                // Every instance field is copied, including private and non-serialized ones; only
                // readonly reference fields are skipped. Unity's Instantiate copies only
                // serialized fields and leaves the others as the new instance's constructor and
                // initializers set them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !f.FieldType.IsValueType) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other references are returned as they are, so the original and the clone share them.
            // This covers serializable class instances, lists of non-Object items and arrays of
            // non-Object elements. Unity's Instantiate gives the clone its own copies of
            // serialized data.
            return value;
        }
    }
}
