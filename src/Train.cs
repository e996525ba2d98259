/*
 * Marks a locomotive or wagon, caches its controller, passenger holder and mood components from
 * its children, and publishes the player locomotive through the static player field. On Start each
 * train checks that it is listed in GameController's trains, and the player train calls the menu's
 * loss handler when its trigger meets a train flagged as an event train.
 */
using UnityEngine;

public class Train : MonoBehaviour
{
	static public Train player;

	public bool isPlayer;
	public bool canMove;

	[HideInInspector]
	public TrainUserControls trainUserController;
	[HideInInspector]
	public TrainController trainController;
	[HideInInspector]
	public TrainPassangersHolder holder;
	[HideInInspector]
	public TrainPassangerMood mood;
	public Station currentStation;

	public Doors[] leftDoors;
	public Doors[] rightDoors;

	public int vagonCapacity;
	public int passangers;
	public Transform vagonLink;

	public TrainSpawner nextSpawner;

	void Awake()
	{
		if (isPlayer)
		{ 
			// If more than one instance has isPlayer set, the last one to wake wins.
			player = this;
		}

		trainController = GetComponentInChildren<TrainController>();
		holder = GetComponentInChildren<TrainPassangersHolder>();
		mood = GetComponentInChildren<TrainPassangerMood>();		
		if (isPlayer)
		{
			// Wagons and other non-player trains keep trainUserController null.
			trainUserController = GetComponentInChildren<TrainUserControls>();		
		}
	}

	void Start()
	{
		// A train missing from the list is only logged and keeps running.
		bool ok = false;
		foreach (Train train in GameController.Instance.trains)
		{
			if (train == this)
			{
				ok = true;
			}
		}
		if (!ok)
		{
			Debug.Log("Unspawned train spoted: " + name);
		}
	}

	void Update ()
	{
		
	}

	void OnTriggerEnter(Collider col)
	{
		if (isPlayer)
		{
			// Searches upward from the touched collider, so hitting any child of another train
			// finds that train; trains that are not event trains are ignored.
			var t = col.transform.GetComponentInParent<Train>();
			if (t && t.trainController.isEventTrain)
			{
				NGameMenu.Instance.OnLost();
			}
		}
	}
}
