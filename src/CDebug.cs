/*
 * Passes any message straight on to Unity's Debug.Log.
 */
using UnityEngine;

public static class CDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
