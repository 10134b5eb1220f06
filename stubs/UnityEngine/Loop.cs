// Engine stand-in (plain stand-in): the frame loop (FrameLoop.Step/Reset), Time, coroutines and yield instructions,
// and the registry of live objects that runs the messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The one entry of the frame loop, called by the example program and the tests.</summary>
    public static class FrameLoop
    {
        private static double s_LastStep = -1;

        /// <summary>One frame; time advances by the real time elapsed since the last step.</summary>
        public static void Step()
        {
            double now = Time.s_Clock.Elapsed.TotalSeconds;
            float dt = s_LastStep < 0 ? 0f : (float)(now - s_LastStep);
            s_LastStep = now;
            Live.Frame(dt);
        }

        /// <summary>One frame with the given delta time.</summary>
        public static void Step(float deltaTime)
        {
            s_LastStep = Time.s_Clock.Elapsed.TotalSeconds;
            Live.Frame(deltaTime);
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            Live.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationFocus(focused) to every active behaviour.</summary>
        public static void ApplicationFocus(bool focused)
        {
            Live.Broadcast("OnApplicationFocus", focused);
        }

        /// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
        public static void ApplicationQuit()
        {
            Live.Broadcast("OnApplicationQuit", null);
        }

        /// <summary>Destroys every live object, stops coroutines, resets Time and the frame count.</summary>
        public static void Reset()
        {
            Live.s_MainThread = Environment.CurrentManagedThreadId;
            Live.Reset();
            Time.Reset();
            s_LastStep = -1;
        }
    }

    public static class Time
    {
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A yield value that the loop polls until it is done (WWW, AsyncOperation).</summary>
    internal interface IWaitable
    {
        bool IsDone { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_YieldFrame;
        internal float m_WakeTime;
        internal bool m_Done;
    }

    /// <summary>Registry of the live scene: game objects, behaviours, coroutines and deferred destroys.</summary>
    internal static class Live
    {
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>The thread that runs the frames (the first to make an object or step a frame); -1 before.</summary>
        internal static int s_MainThread = -1;

        internal static void Register(GameObject go)
        {
            if (s_MainThread < 0)
                s_MainThread = Environment.CurrentManagedThreadId;
            s_GameObjects.Add(go);
        }

        internal static IEnumerable<GameObject> GameObjects()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed)
                    yield return go;
        }

        internal static IEnumerable<Component> AllComponents(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !type.IsInstanceOfType(c))
                        continue;
                    Behaviour b = c as Behaviour;
                    if (!includeInactive && (object)b != null && !b.m_Enabled)
                        continue;
                    yield return c;
                }
            }
        }

        // ---- messages ----

        /// <summary>The method called name on the type or a base class (private ones too): without parameter, or
        /// with one parameter (preferred) when the message carries a value.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + ":" + withArg;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out MethodInfo found))
                    return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int count = m.GetParameters().Length;
                        if (m.Name != name || count > (withArg ? 1 : 0) || m.IsGenericMethodDefinition)
                            continue;
                        if (found == null || count == 1)
                            found = m;
                    }
                }
                s_Methods[key] = found;
                return found;
            }
        }

        /// <summary>Calls a message method by name; a method returning IEnumerator (Start) is started as a coroutine.</summary>
        internal static void Invoke(MonoBehaviour target, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArg);
            if (m == null)
                return;
            object result;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return;
            }
            if (result is IEnumerator routine && target.isActiveAndEnabled)
                StartCoroutine(target, routine);
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0)
                list.RemoveAt(i);
        }

        internal static bool SendTo(MonoBehaviour target, string name, object arg)
        {
            if (FindMethod(target.GetType(), name, true) == null)
                return false;
            Invoke(target, name, arg, true);
            return true;
        }

        private static void Call(MonoBehaviour target, string name)
        {
            if (!target.m_Destroyed)
                Invoke(target, name, null, false);
        }

        internal static void CallAwake(MonoBehaviour mb)
        {
            if (mb.m_Awoken)
                return;
            mb.m_Awoken = true;
            Call(mb, "Awake");
        }

        internal static void CallEnable(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
                return;
            mb.m_OnEnableCalled = true;
            Call(mb, "OnEnable");
        }

        internal static void CallDisable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled)
                return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transform))
                    return go.transform;
                Transform old = go.transform;
                Transform tr = (Transform)Activator.CreateInstance(type, true);
                tr.m_GameObject = go;
                tr.m_Parent = old.m_Parent;
                tr.m_Children.AddRange(old.m_Children);
                foreach (Transform child in old.m_Children)
                    child.m_Parent = tr;
                if ((object)old.m_Parent != null)
                    old.m_Parent.m_Children[old.m_Parent.m_Children.FindIndex(x => ReferenceEquals(x, old))] = tr;
                tr.localPosition = old.localPosition;
                tr.localRotation = old.localRotation;
                tr.localScale = old.localScale;
                go.m_Components[0] = tr;
                old.m_Destroyed = true;
                return tr;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if ((object)go.GetComponent(req.m_Type0) == null)
                    AddComponent(go, req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && go.activeInHierarchy)
            {
                CallAwake(mb);
                if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed)
                    CallEnable(mb);
            }
            return c;
        }

        private static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && !go.m_IsAsset)
                s_Behaviours.Add(mb);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (active)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.m_Destroyed || !go.activeInHierarchy)
                        continue;
                    CallAwake(mb);
                    if (mb.m_Enabled && go.activeInHierarchy && !mb.m_Destroyed)
                        CallEnable(mb);
                }
            }
            else
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || mb.m_Destroyed)
                        continue;
                    CallDisable(mb);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf && active == go.activeInHierarchy)
                    ActivationChanged(child.gameObject, active);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                if (go.activeInHierarchy)
                    ActivationChanged(go, false);
                DestroyTree(go);
                Transform tr = go.transform;
                if ((object)tr.m_Parent != null)
                    RemoveRef(tr.m_Parent.m_Children, tr);
                tr.m_Parent = null;
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                // Destroying a Transform here takes down its whole game object and all its
                // children. Unity instead logs an error that the Transform component cannot be
                // destroyed and leaves the object in place.
                if (c is Transform)
                {
                    DestroyNow(c.m_GameObject);
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    CallDisable(mb);
                    StopCoroutines(mb, x => true);
                    if (mb.m_Awoken)
                        Call(mb, "OnDestroy");
                    RemoveRef(s_Behaviours, mb);
                }
                RemoveRef(c.m_GameObject.m_Components, c);
                c.m_Destroyed = true;
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.m_Awoken && !mb.m_Destroyed)
                        Call(mb, "OnDestroy");
                    RemoveRef(s_Behaviours, mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components)
                c.m_Destroyed = true;
            go.m_Destroyed = true;
            RemoveRef(s_GameObjects, go);
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject srcGo = original as GameObject ?? comp?.m_GameObject;
            if ((object)srcGo == null)
            {
                // An object with no game object, such as an asset-like Object, is copied member by
                // member in this stub, so its arrays, lists and other reference fields stay shared
                // with the original. Unity's Instantiate copies such an object through
                // serialization and gives it its own serialized data.
                Object copy = (Object)CloneMemberwise(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            Transform tr = clone.transform;
            if ((object)parent != null)
            {
                tr.m_Parent = parent;
                parent.m_Children.Add(tr);
                if (worldSpace)
                {
                    tr.position = srcGo.transform.position;
                    tr.rotation = srcGo.transform.rotation;
                }
            }
            if (position.HasValue)
                tr.position = position.Value;
            if (rotation.HasValue)
                tr.rotation = rotation.Value;
            if (clone.activeInHierarchy)
                ActivationChanged(clone, true);
            return (object)comp != null ? map[comp] : clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            GameObject go = new GameObject(src.name, false, st.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            Transform tr = go.transform;
            tr.localPosition = st.localPosition;
            tr.localRotation = st.localRotation;
            tr.localScale = st.localScale;
            map[src] = go;
            map[st] = tr;
            CopyFields(st, tr, map);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)nc).m_Enabled = b.m_Enabled;
                Attach(go, nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.m_Parent = tr;
                tr.m_Children.Add(cc.transform);
            }
            return go;
        }

        private static readonly HashSet<Type> s_BaseTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>Copies a component's fields to its clone: values, strings, object references (remapped into the clone),
        /// arrays and lists (new ones, remapped); other objects only when serialized (public or [SerializeField], of a
        /// [Serializable] class, as a member-wise copy). Delegates and [NonSerialized] fields keep the clone's own values.</summary>
        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !s_BaseTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    object value = f.GetValue(src);
                    // Every field is copied here, private ones too, unless it is marked
                    // [NonSerialized] or holds a delegate, provided it is null, a value, a string,
                    // an Object, an array or a List. Unity's Instantiate carries over only
                    // serialized fields, so a private field without [SerializeField] comes out at
                    // its default in a Unity clone but keeps the original's value in this stub.
                    if (value == null || value is ValueType || value is string || value is Object || value is Array || IsList(value))
                        f.SetValue(dst, Remap(value, map));
                    else if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && value.GetType().IsSerializable)
                        f.SetValue(dst, CloneMemberwise(value));
#pragma warning restore SYSLIB0050
                }
            }
        }

        private static bool IsList(object value)
        {
            Type t = value.GetType();
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            if (value != null && IsList(value))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(Remap(item, map));
                return copy;
            }
#pragma warning disable SYSLIB0050
            if (value != null && !(value is string) && !value.GetType().IsValueType && value.GetType().IsSerializable)
#pragma warning restore SYSLIB0050
            {
                // A serializable class held in a list: copied, its references pointed into the clone.
                object copy = CloneMemberwise(value);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        private static object CloneMemberwise(object obj)
        {
            MethodInfo mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return mc.Invoke(obj, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if ((object)c.m_Owner == (object)owner && !c.m_Done && match(c))
                {
                    c.m_Done = true;
                    RemoveRef(s_Coroutines, c);
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done)
                    return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = cur;
                c.m_YieldFrame = Time.frameCount;
                if (cur is WaitForSeconds w)
                    c.m_WakeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            RemoveRef(s_Coroutines, c);
            foreach (Coroutine waiting in s_Coroutines.ToArray())
                if (!waiting.m_Done && waiting.m_Wait == c)
                    Advance(waiting);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (c.m_YieldFrame >= Time.frameCount)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= c.m_WakeTime;
            if (w is Coroutine other)
                return other.m_Done;
            if (w is IWaitable op)
                return op.IsDone;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || !Ready(c, endOfFrame))
                    continue;
                if (c.m_Owner.m_Destroyed)
                {
                    Finish(c);
                    continue;
                }
                Advance(c);
            }
        }


        /// <summary>
        /// Each frame here runs Start, Update, a coroutine pass, LateUpdate and the end-of-frame
        /// coroutine pass, then the destroys that are due. No FixedUpdate is ever sent and nothing
        /// is rendered, whereas Unity also calls FixedUpdate on its fixed timestep.
        /// </summary>
        internal static void Frame(float dt)
        {
            s_MainThread = Environment.CurrentManagedThreadId;
            // The delta is taken as given, with no upper cap, while Unity limits Time.deltaTime to
            // Time.maximumDeltaTime. A long real-time gap between two FrameLoop.Step() calls
            // therefore shows up whole in Time.deltaTime and in WaitForSeconds wake-ups.
            Time.Advance(dt);
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in all)
                if (mb.m_Started && mb.isActiveAndEnabled)
                    Call(mb, "Update");
            RunCoroutines(false);
            foreach (MonoBehaviour mb in all)
                if (mb.m_Started && mb.isActiveAndEnabled)
                    Call(mb, "LateUpdate");
            RunCoroutines(true);
            List<Object> due = new List<Object>();
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (s_DestroyQueue[i].Value > Time.time)
                    continue;
                due.Add(s_DestroyQueue[i].Key);
                s_DestroyQueue.RemoveAt(i--);
            }
            foreach (Object obj in due)
                DestroyNow(obj);
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.isActiveAndEnabled)
                    SendTo(mb, name, arg);
        }

        internal static void Reset()
        {
            s_DestroyQueue.Clear();
            s_Coroutines.Clear();
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && (object)go.transform.m_Parent == null)
                    DestroyNow(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
        }
    }
}
