// Stand-in for the engine's Transform: a position/rotation hierarchy without scale.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    Transform parentT;

    internal Transform()
    {
    }

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 position
    {
        get { return parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition; }
        set { localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
    }

    public Quaternion rotation
    {
        get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
        set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Transform root => parentT is null ? this : parentT.root;

    // Setting the parent keeps the world position and rotation.
    public Transform parent
    {
        get { return parentT; }
        set { SetParent(value, true); }
    }

    // Moves the object into p's tree (a prefab's tree makes it a prefab object), then syncs its messages.
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, parentT))
        {
            return;
        }
        for (var t = p; t is not null; t = t.parentT)
        {
            if (ReferenceEquals(t, this))
            {
                Debug.LogError("Can't parent " + name + " under its own child");
                return;
            }
        }
        var pos = position;
        var rot = rotation;
        Detach();
        parentT = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = pos;
            rotation = rot;
        }
        Engine.Refresh(gameObject);
    }

    internal void Detach()
    {
        parentT?.children.Remove(this);
        parentT = null;
    }
}
