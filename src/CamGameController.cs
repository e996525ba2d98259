using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class CamGameController : MonoBehaviour
{
    public CamGameController()
    {
    }

    void Start()
    {
        
    }

    void Update()
    {
    }
}
