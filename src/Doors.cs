using UnityEngine;

/// <summary>
/// One door leaf. The leaf takes `duration` to move, and `open` tells where it last came to rest.
/// </summary>
public class Doors : MonoBehaviour
{
    public bool open;
    public float duration = 1;
    private bool opening;

    void Awake()
    {
        opening = open;
    }

    public void Switch()
    {
        opening = !opening;
        CancelInvoke("Settle");
        Invoke("Settle", duration);
    }

    void Settle()
    {
        open = opening;
    }
}
