using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ordered points of one track.
/// </summary>
public class Route : MonoBehaviour
{
    public List<Transform> points;

    public Transform Next(Transform point, bool forward)
    {
        int i = points.IndexOf(point) + (forward ? 1 : -1);
        if (i < 0 || i >= points.Count)
        {
            return point;
        }
        return points[i];
    }
}
