/*
 * Makes an empty GameObject and returns its transform. Also provides a comparer that ranks
 * transforms by distance to a point fixed at construction, so sorting puts the nearest first.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    public static Transform CreateEmpty()
    {
        return new GameObject().transform;
    }

    public class TransformDistanceCompararer : IComparer<Transform>
    {
        Vector3 pos;

        public TransformDistanceCompararer(Vector3 pos)
        {
            this.pos = pos;
        }

        public int Compare(Transform a, Transform b)
        {
            return Vector3.Distance(a.position, pos).CompareTo(Vector3.Distance(b.position, pos));
        }
    }
}
