/*
 * Update polls each frame: an idle passenger starts boarding once the player's train is at its
 * station, stopped, with any door open, takes the nearest target from GameController and walks
 * straight to it at speed units per second. OnReach acts only while boarding and hands the
 * passenger to the TrainPassangersHolder above that target. GoAway walks it to a point and then
 * destroys it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A passenger: waits at its station, boards the player's train through open doors, and leaves
/// it at another station.
/// </summary>
public class PassangerController : MonoBehaviour
{
    public enum PState { idleOutside, goingInside, idleInside, goindOutside }
    public PState state;
    public Station station;
    public float speed = 3;
    private Transform target;

    void Update()
    {
        if (state == PState.idleOutside)
        {
            if (Train.player && Train.player.currentStation == station && GameController.Instance.IsTrainStopped
                && DoorsController.Instance.isOpenDoors())
            {
                target = GameController.Instance.GetNearestTarget(transform.position);
                state = PState.goingInside;
            }
        }
        else if (state == PState.goingInside)
        {
            // At speed 3 and a 0.02 s frame it moves 0.06 per frame and never overshoots the
            // target.
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }

    public void OnReach()
    {
        if (state == PState.goingInside)
        {
            state = PState.idleInside;
            target.GetComponentInParent<TrainPassangersHolder>().OnPassangerComes(this);
        }
    }

    IEnumerator GoAway(Transform point)
    {
        while (Vector3.Distance(transform.position, point.position) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, point.position, speed * Time.deltaTime);
            yield return null;
        }
        Destroy(gameObject);
    }
}
