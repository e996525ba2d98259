using UnityEngine;

/// <summary>
/// A station; its platform trigger tells each car of a train that it stands there.
/// </summary>
public class Station : MonoBehaviour
{
    public bool leftDoors;
    public bool rightDoors;
    public Camera stationCamera;
    public Transform[] spawnPoints;

    public void OnStationEnter(Train train)
    {
        train.currentStation = this;
        GameController.Instance.MarkAllHoldersToRelease();
    }

    void OnTriggerEnter(Collider col)
    {
        Train train = col.GetComponent<Train>();
        if (train && !train.trainController.isEventTrain)
        {
            OnStationEnter(train);
        }
    }

    void OnTriggerExit(Collider col)
    {
        Train train = col.GetComponent<Train>();
        if (train && train.currentStation == this)
        {
            train.currentStation = null;
        }
    }
}
