// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine;

/// <summary>
/// Engine-tracked objects that compare equal to null once their destroyed flag is set. GameObject
/// registers itself and attaches its Transform through Engine, and components are reached through
/// their GameObject's list.
/// </summary>
public class Object
{
    internal bool destroyed;
    internal bool dying;
    string objectName = "";

    // A component's name is its object's.
    public string name
    {
        get { return this is Component c && c.gameObject is not null ? c.gameObject.name : objectName; }
        set
        {
            if (this is Component c && c.gameObject is not null)
            {
                c.gameObject.name = value;
            }
            else
            {
                objectName = value;
            }
        }
    }

    // A destroyed object compares equal to null and tests false.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    /// <summary>
    /// Equals compares references only, so a destroyed object does not Equals null; Unity's Equals
    /// treats it as null the way == does.
    /// </summary>
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public static void Destroy(Object obj) => Engine.DestroyLater(obj, 0f);
    public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
    public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>().ToArray();

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        return Engine.Clone(original, position, rotation);
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal bool active = true;
    internal bool prefabRoot;

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = new Transform();
        Engine.Attach(this, transform);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
    internal bool isPrefab => transform.root.gameObject.prefabRoot;

    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            Engine.Refresh(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        var c = (Component)Activator.CreateInstance(componentType, true);
        Engine.Attach(this, c);
        Engine.ApplyDefaults(c);
        Engine.Sync(c);
        return c;
    }

    // Lookups match with `is T`, so interfaces and base types work.
    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    // This object then its children depth first, skipping inactive objects unless asked.
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        if (!includeInactive && !activeInHierarchy)
        {
            return new T[0];
        }
        var children = transform.children.ToArray();
        return GetComponents<T>().Concat(children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }

    /// <summary>
    /// Inactive parents are searched too, whereas Unity's GetComponentInParent skips inactive
    /// objects unless told to include them.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        var t = transform;
        while (t is not null && t.gameObject.GetComponents<T>().Length == 0)
        {
            t = t.parent;
        }
        return t is null ? default : t.gameObject.GetComponent<T>();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    internal bool on = true;

    // Toggling sends OnEnable/OnDisable while the object is active.
    public bool enabled
    {
        get { return on; }
        set
        {
            if (on != value)
            {
                on = value;
                Engine.Sync(this);
            }
        }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, enableSent, started, startQueued;
    /// <summary>
    /// Only the name-based StartCoroutine overloads exist here; Unity's overload that takes an
    /// IEnumerator is absent.
    /// </summary>
    public Coroutine StartCoroutine(string methodName) => Engine.StartByName(this, methodName, false, null);
    public Coroutine StartCoroutine(string methodName, object value) => Engine.StartByName(this, methodName, true, value);
    public void StopCoroutine(string methodName) => Engine.StopRoutines(this, r => r.method == methodName);
    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string method;
    internal bool done;
    internal int frame;

    internal Coroutine()
    {
    }
}
