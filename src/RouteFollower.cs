using UnityEngine;

/// <summary>
/// Eases the car's steering target along the points of its route.
/// </summary>
public class RouteFollower : MonoBehaviour
{
    public Transform target;
    public float damper = 5;
    public Transform currentPoint;
    public Route currentRoute;
    public bool forward = true;
    public float reachDistance = 3;

    void Awake()
    {
        // The target is a child in the prefab; detached, every car steers by its own.
        target.parent = null;
    }

    void FixedUpdate()
    {
        if (!currentPoint)
        {
            return;
        }
        if (Vector3.Distance(transform.position, currentPoint.position) < reachDistance)
        {
            currentPoint = currentRoute.Next(currentPoint, forward);
        }
        target.position = Vector3.Lerp(target.position, currentPoint.position, Time.deltaTime * damper);
    }
}
