/*
 * Builds and places the player's train at one route start. SpawnTrain instantiates the locomotive,
 * chains wagons behind it, registers them in GameController.trains, toggles scene objects and
 * refreshes holders and doors. It then calls SetFirstSettings, which points every RouteFollower in
 * the scene at this spawner's first route point. RespawnTrain reuses the existing train, moves it
 * back to spawnPoint and reapplies the same route settings. The static reverse flag is cleared by
 * each spawner's Start and set by RespawnTrain.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainSpawner : MonoBehaviour
{
    public static bool reverse;
	public bool active = false;
	public bool forward;
    public Transform spawnPoint;
	public Route firstRoute;
	public Transform firstPoint;
	public Train trainPrefab;
	public Train vagonPrefab;
	public Station initOnStation;
	public List<TTrigger> triggers;
	public TrainSpawner nextSpawner;
	public List<GameObject> gObjectsToActivate;
	public List<GameObject> gObjectsToDeactivate;
    
    void Start()
    {
        reverse = false;
    }

	void SetFirstSettings(RouteFollower[] followers)
	{
		// Every follower in the scene gets the same route, point and direction, and its target is
		// placed one unit ahead of it so steering starts straight.
		for(int i = 0; i < followers.Length; i++)
		{
			followers[i].currentPoint = firstPoint;
			followers[i].currentRoute = firstRoute;
			followers[i].forward = forward;
			followers[i].target.position = followers[i].transform.position + followers[i].transform.forward;
		}
		if (initOnStation)
		{
			// Train.player is already set here, because instantiating the player prefab runs its
			// Awake immediately.
			initOnStation.OnStationEnter(Train.player);
		}
		Train.player.nextSpawner = nextSpawner;
		// The throttle is reset so the train stays put until the player pushes it again.
		Train.player.trainUserController.vertical = 0;
		TTriggerManager.Instance.EnableTriggersOnly(triggers);
		foreach(var a in triggers)
		{
			a.activated = true;
		}
	}

	public void SpawnTrain()
	{
		var trainGo = Instantiate(trainPrefab, spawnPoint.position, spawnPoint.rotation);
		var vagonGOs = new Train[GameController.Instance.vagonCount];

        for (int i = 0; i < GameController.Instance.vagonCount; i++)
        {
            if(i == 0)
            {
                // Each wagon is placed at the previous car's vagonLink, and the first at the
                // locomotive's.
                vagonGOs[i] = Instantiate(vagonPrefab, trainGo.vagonLink.position, trainGo.vagonLink.rotation);
            }
            else
            {
                vagonGOs[i] = Instantiate(vagonPrefab, vagonGOs[i - 1].vagonLink.position, vagonGOs[i - 1].vagonLink.rotation);
            }
        }
		// trains holds the locomotive at index 0 and the wagons after it: vagonCount 2 gives three
		// entries, vagonCount 0 gives only the locomotive.
		GameController.Instance.trains = new Train[1 + vagonGOs.Length];
        for (int i = 0; i < GameController.Instance.trains.Length; i++)
        {
            if (i == 0)
            {
                GameController.Instance.trains[i] = trainGo;
            }
            else
            {
                GameController.Instance.trains[i] = vagonGOs[i - 1];
            }
        }
        if (gObjectsToActivate.Count > 0)
        {
            foreach(var a in gObjectsToActivate)
            {
                a.SetActive(true);
            }
        }
		if (gObjectsToDeactivate.Count > 0)
		{
			foreach (var a in gObjectsToDeactivate)
			{
				a.SetActive(false);
			}
		}

		// Holders, doors and route settings are refreshed only after trains is filled and the
		// scene objects are toggled.
		GameController.Instance.UpdateHolders();
		DoorsController.Instance.UpdateDoors();
		SetFirstSettings(GameObject.FindObjectsOfType<RouteFollower>());
		GameController.Instance.StartTrain();
	}
    public void RespawnTrain()
    {
        reverse = true;
        GameController.Instance.StartTrain();
        GameController.Instance.trains[0].transform.position = spawnPoint.position;
        GameController.Instance.trains[0].transform.rotation = spawnPoint.rotation;
        // Only the locomotive and the first wagon are moved; this needs at least one wagon, and
        // later wagons stay where they are.
        GameController.Instance.trains[1].transform.position = GameController.Instance.trains[0].vagonLink.position;
        GameController.Instance.trains[1].transform.rotation = GameController.Instance.trains[0].vagonLink.rotation;
        SetFirstSettings(GameObject.FindObjectsOfType<RouteFollower>());
        GameController.Instance.StartTrain();
        if (gObjectsToActivate.Count > 0)
        {
            foreach (var a in gObjectsToActivate)
            {
                a.SetActive(true);
            }
        }
        if (gObjectsToDeactivate.Count > 0)
        {
            foreach (var a in gObjectsToDeactivate)
            {
                a.SetActive(false);
            }
        }
        GameController.Instance.StartTrain();
    }
}
