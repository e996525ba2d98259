// Stand-in for the engine's player loop (messages, coroutines, invokes, triggers, scenes) and the host's calls into it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameTime = 0.02f;
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Component> components = new();
    static readonly Dictionary<string, Action> scenes = new();
    static readonly List<MonoBehaviour> startQueue = new();
    static readonly List<Coroutine> routines = new();
    static readonly List<Invocation> invokes = new();
    static readonly List<(Object obj, double due)> doomed = new();
    static List<(Collider, Collider)> touching = new();
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
    static readonly Dictionary<Type, FieldInfo[]> fields = new();
    static string pendingLoad;
    static int defer;
    static double fixedDebt;
    static long invokeOrder;

    sealed record Invocation(MonoBehaviour owner, string name, float rate, long order)
    {
        public double due;
        public bool cancelled;
    }

    public static string SceneName { get; private set; }

    // Scene objects (not prefabs, not destroyed, active or not) in creation order.
    public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.isPrefab).ToArray();

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    // A new object kept out of the scene, to build a prefab tree under; it gets no messages.
    public static GameObject Prefab(string name) => new GameObject(name) { prefabRoot = true };

    // Replaces the scene now: the builder runs with Awake/OnEnable held back until it returns.
    public static void LoadScene(string name)
    {
        if (!scenes.TryGetValue(name, out var build))
        {
            throw new ArgumentException("Unknown scene: " + name);
        }
        Teardown();
        SceneName = name;
        defer++;
        try
        {
            build();
        }
        finally
        {
            defer--;
        }
        foreach (var go in objects.ToArray())
        {
            go.components.ToList().ForEach(Sync);
        }
    }

    // One frame: starts, fixed update and triggers, update, invokes, coroutines, destroys, scene load.
    public static void Step()
    {
        Time.frameCount++;
        // Every frame adds exactly 0.02 s of game time, scaled by timeScale, unlike Unity, where
        // frame time varies with the real frame rate.
        Time.now += 0.02 * Time.timeScale;
        Time.unscaledNow += 0.02;
        Input.NextFrame();
        RunStarts();
        for (fixedDebt += Time.timeScale; fixedDebt > 1 - 1e-6; fixedDebt--)
        {
            Broadcast("FixedUpdate");
            Physics();
        }
        Broadcast("Update");
        RunInvokes();
        RunRoutines();
        EndOfFrame();
    }

    // Whole frames covering the given time (counted unscaled, so it ends under timeScale 0 too).
    public static void Run(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-4); i > 0; i--)
        {
            Step();
        }
    }

    public static void Reset()
    {
        Teardown();
        SceneName = null;
        Time.now = Time.unscaledNow = fixedDebt = 0;
        Time.frameCount = 0;
        Time.timeScale = 1f;
        Input.Clear();
        pendingLoad = null;
        defer = 0;
        Application.isEditor = true;
    }

    internal static void RequestLoad(string name)
    {
        if (scenes.ContainsKey(name))
        {
            pendingLoad = name;
        }
        else
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
        }
    }

    // Destroys every object (OnDisable and OnDestroy are sent) and forgets starts, coroutines, invokes, triggers, destroys.
    static void Teardown()
    {
        // Every object is destroyed here, unlike Unity's scene load, which keeps objects marked
        // DontDestroyOnLoad.
        while (objects.Any(go => !go.destroyed))
        {
            var roots = objects.Where(go => !go.destroyed && (go.transform.parent is null || go.transform.parent.gameObject.destroyed));
            roots.ToList().ForEach(Kill);
        }
        foreach (IList list in new IList[] { objects, components, startQueue, routines, invokes, touching, doomed })
        {
            list.Clear();
        }
    }

    // ---- objects and messages ----

    static bool Live(GameObject go) => defer == 0 && !go.dying && !go.destroyed && go.activeInHierarchy && !go.isPrefab;

    internal static void Attach(GameObject go, Component c)
    {
        c.gameObject = go;
        go.components.Add(c);
        components.Add(c);
    }

    // Brings one component's Awake/OnEnable/OnDisable state in line with its object.
    internal static void Sync(Component c)
    {
        if (c is not MonoBehaviour mb || mb.destroyed) return;
        var go = mb.gameObject;
        bool live = !mb.dying && Live(go);
        if (!mb.awoken)
        {
            if (!live) return;
            mb.awoken = true;
            Send(mb, "Awake");
            live = !mb.dying && !mb.destroyed && Live(go);
        }
        bool on = live && mb.on;
        if (on && !mb.enableSent)
        {
            mb.enableSent = true;
            Send(mb, "OnEnable");
            if (!mb.started && !mb.startQueued)
            {
                mb.startQueued = true;
                startQueue.Add(mb);
            }
        }
        else if (!on && mb.enableSent)
        {
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }
        if (go.dying || !go.activeInHierarchy || go.isPrefab)
        {
            StopRoutines(mb, r => true);
        }
    }

    internal static void Refresh(GameObject go)
    {
        go.components.ToList().ForEach(Sync);
        go.transform.children.ToList().ForEach(t => Refresh(t.gameObject));
    }

    internal static void DestroyLater(Object obj, float delay)
    {
        if (obj is not null)
        {
            doomed.Add((obj, Time.now + delay));
        }
    }

    internal static void Kill(Object obj)
    {
        if (obj is null || obj.destroyed) return;
        if (obj is GameObject go)
        {
            var tree = new List<GameObject>();
            Gather(go, tree);
            tree.ForEach(g => g.dying = true);
            tree.ForEach(g => g.components.ToList().ForEach(Sync));
            foreach (var g in tree)
            {
                g.components.ForEach(Bury);
                g.destroyed = true;
            }
            go.transform.Detach();
        }
        else if (obj is Transform)
        {
            Debug.LogError("Can't destroy a Transform; destroy its GameObject instead");
        }
        else if (obj is Component c)
        {
            c.dying = true;
            Sync(c);
            Bury(c);
            c.gameObject.components.Remove(c);
        }
        else
        {
            obj.destroyed = true;
        }
    }

    static void Gather(GameObject go, List<GameObject> into)
    {
        into.Add(go);
        go.transform.children.ForEach(t => Gather(t.gameObject, into));
    }

    static void Bury(Component c)
    {
        c.destroyed = true;
        if (c is MonoBehaviour mb)
        {
            if (mb.awoken) Send(mb, "OnDestroy");
            StopRoutines(mb, r => true);
            CancelInvokes(mb, null);
        }
    }

    internal static IEnumerable<T> Find<T>() where T : Object
    {
        return components.ToArray().Where(c => !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab).OfType<T>();
    }

    static MethodInfo Method(Type type, string name, int args)
    {
        if (methods.TryGetValue((type, name, args), out var found)) return found;
        for (var t = type; found is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
        }
        return methods[(type, name, args)] = found;
    }

    static object Send(MonoBehaviour mb, string message, params object[] args)
    {
        return Method(mb.GetType(), message, args.Length) is MethodInfo m ? Call(m, mb, args) : null;
    }

    static object Call(MethodInfo m, MonoBehaviour mb, object[] args)
    {
        try
        {
            return m.Invoke(mb, args);
        }
        catch (Exception e)
        {
            Report(e, mb);
            return null;
        }
    }

    // Logs and goes on, as the engine does with a script's exception.
    static void Report(Exception e, Object context)
    {
        e = e is TargetInvocationException && e.InnerException is not null ? e.InnerException : e;
        var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + context.GetType().Name + " on '" + context.name + "') " + at);
    }

    static void RunStarts()
    {
        while (startQueue.Count > 0)
        {
            var batch = startQueue.ToArray();
            startQueue.Clear();
            foreach (var mb in batch)
            {
                mb.startQueued = false;
                if (mb.destroyed || mb.started || !mb.on || !Live(mb.gameObject)) continue;
                mb.started = true;
                // A Start written as an IEnumerator is only called here, which builds its
                // enumerator without running the body, unlike Unity, which runs such a Start as a
                // coroutine.
                Send(mb, "Start");
            }
        }
    }

    static void Broadcast(string message)
    {
        var live = components.OfType<MonoBehaviour>().ToArray().Where(m => m.started && !m.destroyed && m.on && Live(m.gameObject));
        foreach (var mb in live)
        {
            Send(mb, message);
        }
    }

    static void EndOfFrame()
    {
        for (var due = Due(); due.Count > 0; due = Due())
        {
            doomed.RemoveAll(d => due.Contains(d));
            due.ForEach(d => Kill(d.obj));
        }
        objects.RemoveAll(o => o.destroyed);
        components.RemoveAll(c => c.destroyed);
        if (pendingLoad is not null)
        {
            var name = pendingLoad;
            pendingLoad = null;
            LoadScene(name);
        }
    }

    static List<(Object obj, double due)> Due() => doomed.Where(d => d.due <= Time.now + 1e-6).ToList();

    // ---- instantiate ----

    internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var src = original as GameObject ?? (original as Component)?.gameObject;
        if (src is null)
        {
            throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
        }
        var map = new Dictionary<Object, Object>();
        var pairs = new List<(Component from, Component to)>();
        GameObject root;
        defer++;
        try
        {
            root = CopyTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            foreach (var (from, to) in pairs)
            {
                foreach (var f in SerializedFields(from.GetType()))
                {
                    // Fields holding other non-Object class instances, such as a UnityEvent or a
                    // Dictionary, are copied by reference, so the clone and the original share one
                    // instance. Unity instead deep-copies serializable classes and does not copy
                    // unserialized types such as Dictionary.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
                if (from is Behaviour b)
                {
                    ((Behaviour)to).on = b.on;
                }
                ApplyDefaults(to);
            }
        }
        finally
        {
            defer--;
        }
        Refresh(root);
        return original is GameObject ? (T)(Object)root : (T)map[original];
    }

    static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(src.name) { active = src.active };
        map[src] = go;
        map[src.transform] = go.transform;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = src.transform.localPosition;
        go.transform.localRotation = src.transform.localRotation;
        foreach (var c in src.components.Where(c => !c.destroyed && c is not Transform))
        {
            var copy = (Component)Activator.CreateInstance(c.GetType(), true);
            Attach(go, copy);
            map[c] = copy;
            pairs.Add((c, copy));
        }
        foreach (var child in src.transform.children.ToArray())
        {
            CopyTree(child.gameObject, go.transform, map, pairs);
        }
        return go;
    }

    // References into the copied tree point at the copies; lists and arrays become new ones.
    static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o)
        {
            return map.TryGetValue(o, out var found) ? found : o;
        }
        if (value is not IList list || !(value is Array { Rank: 1 } || IsList(value.GetType())))
        {
            return value;
        }
        var items = list.Cast<object>().Select(item => Remap(item, map)).ToArray();
        if (value is Array a)
        {
            var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
            Array.Copy(items, copy, items.Length);
            return copy;
        }
        var n = (IList)Activator.CreateInstance(value.GetType());
        items.ToList().ForEach(item => n.Add(item));
        return n;
    }

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    // Public or [SerializeField] instance fields of the type and its bases below Component.
    static FieldInfo[] SerializedFields(Type type)
    {
        if (fields.TryGetValue(type, out var found)) return found;
        var list = new List<FieldInfo>();
        for (var t = type; t != typeof(Component) && t != typeof(Object); t = t.BaseType)
        {
            list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
        }
        return fields[type] = list.ToArray();
    }

    // What the serializer leaves in empty fields: empty lists, arrays and strings, new [Serializable] objects.
    internal static void ApplyDefaults(Component c)
    {
        foreach (var f in SerializedFields(c.GetType()).Where(f => f.GetValue(c) is null))
        {
            var t = f.FieldType;
            if (t == typeof(string))
            {
                f.SetValue(c, "");
            }
            else if (t.IsArray && t.GetArrayRank() == 1)
            {
                f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            }
            else if (IsList(t) || (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System")
                && t.GetConstructor(Type.EmptyTypes) is not null))
            {
                f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }

    // ---- coroutines ----

    internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string method)
    {
        if (routine is null) return null;
        if (mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.isPrefab)
        {
            Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = mb, routine = routine, method = method };
        routines.Add(co);
        Advance(co);
        return co;
    }

    internal static Coroutine StartByName(MonoBehaviour mb, string method, bool hasArg, object arg)
    {
        var m = Method(mb.GetType(), method, hasArg ? 1 : 0);
        if (m is null)
        {
            Debug.LogError("Coroutine '" + method + "' couldn't be started: no such method on " + mb.GetType().Name);
            return null;
        }
        return StartRoutine(mb, Call(m, mb, hasArg ? new[] { arg } : null) as IEnumerator, method);
    }

    // Runs to the next yield: null or any value waits a frame.
    static void Advance(Coroutine co)
    {
        bool more;
        try
        {
            more = co.routine.MoveNext();
        }
        catch (Exception e)
        {
            Report(e, co.owner);
            more = false;
        }
        if (!more || co.done)
        {
            co.done = true;
            return;
        }
        // The yielded value is never examined, so a WaitForSeconds or a nested coroutine also
        // resumes on the next frame, unlike Unity, which waits for it.
        co.frame = Time.frameCount + 1;
    }

    static void RunRoutines()
    {
        foreach (var co in routines.ToArray())
        {
            if (co.done || co.owner.destroyed || co.frame > Time.frameCount) continue;
            Advance(co);
        }
        routines.RemoveAll(r => r.done || r.owner.destroyed);
    }

    internal static void StopRoutines(MonoBehaviour mb, Func<Coroutine, bool> which)
    {
        foreach (var r in routines.Where(r => ReferenceEquals(r.owner, mb) && which(r)))
        {
            r.done = true;
        }
    }

    // ---- invokes (game time) ----

    internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
    {
        invokes.Add(new Invocation(mb, name, rate, ++invokeOrder) { due = Time.now + delay });
    }

    internal static void CancelInvokes(MonoBehaviour mb, string name)
    {
        foreach (var i in invokes.Where(i => ReferenceEquals(i.owner, mb) && (name is null || i.name == name)))
        {
            i.cancelled = true;
        }
        invokes.RemoveAll(i => i.cancelled);
    }

    // Due invokes in due-time order; those of inactive objects wait, kept, until active again.
    static void RunInvokes()
    {
        foreach (var i in invokes.Where(i => i.due <= Time.now + 1e-6).OrderBy(i => i.due).ThenBy(i => i.order).ToList())
        {
            var mb = i.owner;
            if (i.cancelled || mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.isPrefab) continue;
            if (i.rate > 0)
            {
                i.due = Math.Max(i.due + i.rate, Time.now + 1e-5);
            }
            else
            {
                i.cancelled = true;
                invokes.Remove(i);
            }
            if (Method(mb.GetType(), i.name, 0) is MethodInfo m)
            {
                Call(m, mb, null);
            }
            else
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }
        invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
    }

    // ---- triggers: spheres around each collider ----

    static bool Valid(Collider c) => !c.destroyed && c.enabled && Live(c.gameObject);

    static Vector3 Center(Collider c) => c.transform.position + c.transform.rotation * c.center;

    static void Physics()
    {
        var cols = components.OfType<Collider>().Where(Valid).ToList();
        // Any two valid colliders on different objects pair up when their spheres overlap, with no
        // trigger flag or rigidbody required, unlike Unity, where a trigger message needs a
        // trigger collider and a rigidbody on one side.
        var now = (from i in Enumerable.Range(0, cols.Count)
                   from j in Enumerable.Range(i + 1, cols.Count - i - 1)
                   where !ReferenceEquals(cols[i].gameObject, cols[j].gameObject)
                       && Vector3.Distance(Center(cols[i]), Center(cols[j])) < cols[i].radius + cols[j].radius
                   select (cols[i], cols[j])).ToList();
        var old = touching;
        touching = now;
        foreach (var (a, b) in old.Except(now))
        {
            Trigger(a, "OnTriggerExit", b);
            Trigger(b, "OnTriggerExit", a);
        }
        foreach (var (a, b) in now.Except(old))
        {
            Trigger(a, "OnTriggerEnter", b);
            Trigger(b, "OnTriggerEnter", a);
        }
    }

    // Trigger messages go to every MonoBehaviour of a live object, enabled or not, as the engine does.
    static void Trigger(Collider self, string message, Collider other)
    {
        if (self.destroyed || !Live(self.gameObject)) return;
        foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray().Where(m => !m.destroyed))
        {
            Send(mb, message, other);
        }
    }
}
