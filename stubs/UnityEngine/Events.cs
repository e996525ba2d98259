// Stand-in for the engine's UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

/// <summary>
/// Invoke runs a snapshot of the listeners in the order they were added; unlike Unity, this stub
/// has no RemoveListener.
/// </summary>
public delegate void UnityAction();

[Serializable]
public class UnityEvent
{
    readonly List<UnityAction> calls = new();
    public void AddListener(UnityAction call) => calls.Add(call);
    public void Invoke() => new List<UnityAction>(calls).ForEach(call => call());
}
