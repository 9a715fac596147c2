// Stand-in for the Unity engine's player loop: scene roots, lifecycle messages, coroutines, destruction, pointer events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

[assembly: InternalsVisibleTo("Player")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static HashSet<string> keysDown = new HashSet<string>(), keysPending = new HashSet<string>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool quit;
        internal static string dataDir;
        internal static int frame;
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        static List<KeyValuePair<Object, float>> timed = new List<KeyValuePair<Object, float>>();
        static Stopwatch clock = new Stopwatch();
        static string checkout;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Tears down the running scene as the player does on quit, then starts afresh with the given data folder.
        internal static void Reset(string dir)
        {
            foreach (var go in roots.ToArray())
                Destroy(go, 0);
            FlushDestroys();
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); timed.Clear(); assets.Clear();
            keysDown.Clear(); keysPending.Clear();
            quit = false; frame = 0;
            dataDir = Path.GetFullPath(dir);
            Directory.CreateDirectory(dataDir);
            PlayerPrefs.data = null;
            Application.targetFrameRate = -1;
            Time.time = Time.deltaTime = 0;
            clock.Restart();
        }

        // The folder holding Game.csproj, found from the current directory, then from the program's own folder.
        internal static string Checkout
        {
            get
            {
                if (checkout == null)
                    foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                        for (var d = new DirectoryInfo(start); d != null && checkout == null; d = d.Parent)
                            if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                                checkout = d.FullName;
                return checkout ?? Directory.GetCurrentDirectory();
            }
        }

        internal static void Step()
        {
            frame++;
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = Math.Min(now - Time.time, 1f / 3);
            Time.time = now;
            keysDown = keysPending;
            keysPending = new HashSet<string>();
            var all = behaviours.ToArray();
            StartNew();
            foreach (var b in all)
                if (b.live && b.started)
                    Send(b, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.done && frame > co.since && !(co.wait is WaitForSeconds && Time.time < co.until) && !(co.wait is WWW w && !w.isDone))
                    Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var b in all)
                if (b.live && b.started)
                    Send(b, "LateUpdate");
            foreach (var t in timed.ToArray())
                if (t.Value <= Time.time)
                {
                    timed.Remove(t);
                    Destroy(t.Key, 0);
                }
            FlushDestroys();
        }

        // Unity starts a behaviour before its first frame, so before any input can reach it.
        internal static void StartNew()
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            var m = Message(b.GetType(), name);
            try
            {
                return m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Send(MonoBehaviour b, string name)
        {
            if (Call(b, name) is IEnumerator routine)
                b.StartCoroutine(routine);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!go.components.Any(c => r.m_Type0.IsInstanceOfType(c)))
                    AddComponent(go, r.m_Type0);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.go = go;
            go.components.Add(comp);
            if (comp is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (go.activeInHierarchy)
                    Wake(b);
            }
            return comp;
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.live && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        // Runs Awake/OnEnable or OnDisable down the hierarchy when go's activeInHierarchy has changed from was.
        internal static void Changed(GameObject go, bool was)
        {
            if (go.activeInHierarchy == was)
                return;
            if (was)
                Deactivate(go);
            else
                Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy)
                    Wake(b);
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf && go.activeInHierarchy)
                    Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    StopCoroutines(co => co.owner == b);
                }
            foreach (var t in go.transform.children.ToArray())
                Deactivate(t.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string method)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b, routine = routine, method = method };
            if (Advance(co))
                coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
                if (which(co))
                    co.done = true;
        }

        // Runs the coroutine to its next yield; false once it has ended.
        static bool Advance(Coroutine co)
        {
            try
            {
                while (co.routine.MoveNext())
                {
                    var wait = co.routine.Current;
                    if (wait is WWW w && w.isDone)
                        continue;
                    co.wait = wait;
                    co.since = frame;
                    co.until = wait is WaitForSeconds s ? Time.time + s.seconds : 0;
                    return !co.done;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            co.done = true;
            return false;
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (t > 0)
                timed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!doomed.Contains(obj))
                doomed.Add(obj);
        }

        static void FlushDestroys()
        {
            while (doomed.Count > 0)
            {
                var obj = doomed[0];
                doomed.RemoveAt(0);
                if (obj.destroyed)
                    continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy)
                        Deactivate(go);
                    Kill(go);
                    if (go.transform.parentT != null)
                        go.transform.parentT.children.Remove(go.transform);
                    roots.Remove(go);
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour b)
                    {
                        Disable(b);
                        StopCoroutines(co => co.owner == b);
                        if (b.awoken)
                            Call(b, "OnDestroy");
                    }
                    c.go.components.Remove(c);
                }
                obj.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                    Call(b, "OnDestroy");
                c.destroyed = true;
            }
            foreach (var t in go.transform.children.ToArray())
                Kill(t.gameObject);
            go.destroyed = true;
        }

        // Instantiate: copies the hierarchy and the components' serialized fields, references inside it pointing to the copy.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, parent, map);
            copy.m_name = source.m_name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c)
                    foreach (var f in Fields(c.GetType()))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
            if (parent == null)
            {
                roots.Add(copy);
                copy.inRoots = true;
            }
            if (copy.activeInHierarchy)
                Activate(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_name, parent) { self = source.self };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                map[c] = n;
                if (n is MonoBehaviour b)
                    behaviours.Add(b);
            }
            foreach (var t in source.transform.children)
                Copy(t.gameObject, go.transform, map);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out var list))
            {
                var found = new List<FieldInfo>();
                for (var t = type; t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(Declared))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Assembly == typeof(Object).Assembly) && Serialized(f.FieldType))
                            found.Add(f);
                fields[type] = list = found.ToArray();
            }
            return list;
        }

        static bool Serialized(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                || (t.IsArray ? Serialized(t.GetElementType()) : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var c) ? c : o;
            if (value is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++)
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l)
            {
                var n = (IList)Activator.CreateInstance(l.GetType());
                foreach (var e in l)
                    n.Add(CopyValue(e, map));
                return n;
            }
            return value;
        }

        // A pointer press and release on go, dispatched as Unity's event system does.
        internal static void Click(GameObject go)
        {
            // The pointer goes straight to go with no raycast, so nothing drawn over it can block
            // the click, as it would in Unity.
            var data = new PointerEventData();
            var pressed = Execute<IPointerDownHandler>(Handler<IPointerDownHandler>(go), h => h.OnPointerDown(data));
            var clicked = Handler<IPointerClickHandler>(go);
            data.pointerPress = pressed ?? clicked;
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (clicked != null && data.pointerPress == clicked)
                Execute<IPointerClickHandler>(clicked, h => h.OnPointerClick(data));
        }

        static IEnumerable<T> Handlers<T>(GameObject go)
        {
            return go.components.Where(c => c is T && (!(c is Behaviour b) || (b.enabled && go.activeInHierarchy))).Cast<T>().ToArray();
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parentT)
                if (Handlers<T>(t.gameObject).Any())
                    return t.gameObject;
            return null;
        }

        static GameObject Execute<T>(GameObject go, Action<T> send)
        {
            if (go != null)
                foreach (var h in Handlers<T>(go))
                    try
                    {
                        send(h);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
            return go;
        }
    }
}
