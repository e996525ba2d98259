using UnityEngine;

/// <summary>
/// A point by a door where passengers leave the car.
/// </summary>
public class ExitNode : MonoBehaviour
{
    public bool left;
}
