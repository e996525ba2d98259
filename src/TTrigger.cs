using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A trigger on the track, fired once by the player's train while activated.
/// </summary>
public class TTrigger : MonoBehaviour
{
    public bool activated;
    public bool endRoute;
    public UnityEvent action = new UnityEvent();

    void OnTriggerEnter(Collider col)
    {
        Train train = col.GetComponent<Train>();
        if (activated && train && train.isPlayer)
        {
            activated = false;
            if (endRoute)
            {
                TrainUserControls.tryEndRoute = true;
            }
            action.Invoke();
        }
    }
}
