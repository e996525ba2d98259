/*
 * A Unity component whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class CamGameController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
    }
}
