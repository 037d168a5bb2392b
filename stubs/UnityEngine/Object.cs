// Stand-in for Unity's engine: objects, components and transforms, with Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public string name = null;
    internal bool destroyed;

    // A destroyed object equals null
    public static bool operator ==(Object a, Object b) => a is null ? b is null || b.destroyed : b is null ? a.destroyed : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // Live components of the running scene
    public static T[] FindObjectsOfType<T>() where T : Component => Engine.objects.Where(g => g.running).SelectMany(g => g.components.OfType<T>()).ToArray();

    // Clones the hierarchy: references into it, in fields, lists and listeners, point into the clone
    public static GameObject Instantiate(GameObject original)
    {
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        Copy(original.transform, map);
        foreach (Object o in map.Values)
        {
            for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(all | BindingFlags.DeclaredOnly)) f.SetValue(o, Remap(f.GetValue(o), map));
            }
        }
        GameObject clone = (GameObject)map[original];
        clone.prefab = false;
        clone.transform.parent = null;
        Engine.objects.AddRange(map.Values.OfType<GameObject>());
        // Awake goes to every cloned component, even on inactive children, where Unity wakes only
        // those on active objects.
        foreach (Component c in map.Values.OfType<Component>()) c.Send("Awake");
        return clone;
    }

    static void Copy(Transform t, Dictionary<Object, Object> map)
    {
        map[t.gameObject] = (Object)t.gameObject.MemberwiseClone();
        foreach (Component c in t.gameObject.components) map[c] = (Object)c.MemberwiseClone();
        foreach (Transform child in t.children) Copy(child, map);
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o) return map.GetValueOrDefault(o, o);
        if (v is Delegate d && d.Target is Object t && map.ContainsKey(t)) return Delegate.CreateDelegate(d.GetType(), map[t], d.Method);
        if (v is IList list)
        {
            IList copy = (IList)Activator.CreateInstance(v.GetType());
            foreach (object item in list) copy.Add(Remap(item, map));
            return copy;
        }
        return v;
    }

    // At the end of the frame
    public static void Destroy(Object o) => Engine.pending.Add(o);

    // With the object's children
    public static void DestroyImmediate(Object o)
    {
        if (o == null) return;
        o.destroyed = true;
        if (o is GameObject g)
        {
            Object[] parts = g.transform.children.Select(t => t.gameObject).Concat<Object>(g.components).ToArray();
            foreach (Object part in parts) DestroyImmediate(part);
            g.transform.parent = null;
            Engine.objects.Remove(g);
        }
        else if (o is Component c)
        {
            c.Send("OnDestroy");
            c.gameObject.components.Remove(c);
        }
    }
}

public class GameObject : Object
{
    public Transform transform = null;
    internal List<Component> components = new List<Component>();
    internal bool prefab;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    internal bool running => !destroyed && activeSelf && (transform.parent == null ? !prefab : transform.parent.gameObject.running);

    /// <summary>
    /// Only flips the flag; Unity also sends OnEnable or OnDisable, and Awake on first activation,
    /// none of which this stub does.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    // Fills null lists and events, as Unity's serializer does
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => typeof(IList).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null))
        {
            f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }
        components.Add(c);
        if (running) c.Send("Awake");
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    // The object itself, then its children
    public T GetComponentInChildren<T>() where T : Component
        => GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Component : Object
{
    public GameObject gameObject = null;

    public Transform transform => gameObject.transform;

    // Found by name, private ones too
    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, all)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

public class MonoBehaviour : Component
{
}

public class Transform : Component
{
    Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
    Transform up;
    internal List<Transform> children = new List<Transform>();

    public Vector3 position
    {
        // Ignores the parent's scale, unlike Unity, which scales the local position by it before
        // rotating.
        get => up == null ? localPosition : up.position + up.rotation * localPosition;
        set => localPosition = up == null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
    }

    public Quaternion rotation
    {
        get => up == null ? localRotation : up.rotation * localRotation;
        set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
    }

    // Keeps the world position and rotation
    public Transform parent
    {
        get => up;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            up?.children.Remove(this);
            up = value;
            up?.children.Add(this);
            position = p;
            rotation = r;
        }
    }
}
