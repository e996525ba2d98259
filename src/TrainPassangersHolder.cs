/*
 * Tracks the passengers inside one train car, seats arriving ones and lets chosen ones leave at
 * the current station. A passenger touching this trigger gets OnReach, and OnPassangerComes
 * parents an arriving passenger here and updates the game-wide counters. MarkPassangersForRelease
 * picks a random share of riders not from this station. ReleasePassangers sends them out through
 * an exit node on an open side once GameController reports the train stopped with its doors open.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TrainPassangersHolder : MonoBehaviour
{
	public int capacity;
	/// <summary>
	/// Derived from the passangers list, so it drops as soon as a released passenger is removed.
	/// </summary>
	public int count { get { return passangers.Count; } }
	private Train train;
	public List<Transform> targets;
	public List<PassangerController> passangers;
	public List<PassangerController> passangersForRelease;
	List<ExitNode> exitNodes;

	void RemoveInActiveTargets()
	{
		// Inactive targets are collected first and removed in a second loop, because removing from
		// a List while enumerating it throws.
		List<Transform> temp = new List<Transform>();
		foreach(var tr in targets)
		{
			if (!tr.gameObject.activeSelf)
			{
				temp.Add(tr);
			}
		}
		foreach(var tr in temp)
		{
			targets.Remove(tr);
		}
	}

	public Transform GetTarget(Vector3 pos)
	{
		var comparer = new Utils.TransformDistanceCompararer(pos);
		// Sorts targets in place with a comparer built from pos and returns the first; an empty
		// list throws on targets[0].
		targets.Sort(comparer);
		return targets[0];
	}

	public void OnPassangerComes(PassangerController passanger)
	{
		// Reparenting happens before the duplicate check, so a duplicate is still moved under this
		// holder before the exception.
		passanger.transform.parent = transform;
		if (!passangers.Contains(passanger))
		{
			passangers.Add(passanger);
			ChooseWindow.Instance.numPassangers++;
			GameController.Instance.passangersTransfered++;
			GameController.Instance.passangersInTrain++;
		}
		else
		{
			throw new UnityException("Passanger already inside");
		}
	}

	void Start()
	{
		train = GetComponentInParent<Train>();
		if (targets.Count > 0)
		{
			RemoveInActiveTargets();
		}
		// Exit nodes are gathered from the whole parent train, not just this holder.
		exitNodes = new List<ExitNode>(train.GetComponentsInChildren<ExitNode>());
	}

	void Update()
	{
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.K))
			{
				ReleasePassangers();
			}
		}
		// Runs every frame while stopped with doors open; repeat calls leave already released
		// passengers alone, since they are no longer idleInside and their station now matches.
		if (GameController.Instance.IsTrainStopped)
		{
			if (DoorsController.Instance.isOpenDoors())
			{
				ReleasePassangers();
			}
		}
	}

	public void MarkPassangersForRelease()
	{
		// The int Random.Range excludes its upper bound: 10 riders give 5 to 9 marks, one rider or
		// an empty car gives 0. Fewer may be marked when too few riders belong elsewhere.
		int num = Random.Range(count / 2, count);
		passangersForRelease = new List<PassangerController>();
		foreach (var p in passangers)
		{
			if (passangersForRelease.Count < num)
			{
				// Riders whose station is the current one are skipped and do not count toward num.
				if (p.station != train.currentStation)
				{
					passangersForRelease.Add(p);
				}
			}
		}
	}

	void ReleasePassangers()
	{
		var released = new List<PassangerController>();
		foreach (var p in passangersForRelease)
		{
			// The exit is null when neither door side is open, and then a random station spawn
			// point is used instead.
			var doorPosition = GetNearestExitNode(p.transform.position);
			if (p.state == PassangerController.PState.idleInside && p.station != train.currentStation)
			{
				p.state = PassangerController.PState.goindOutside;
				p.station = train.currentStation;
				released.Add(p);
				p.transform.parent = train.currentStation.transform;
				if (doorPosition != null)
				{
					p.StartCoroutine("GoAway", doorPosition);
				}
				else
				{
					p.StartCoroutine("GoAway", train.currentStation.spawnPoints[Random.Range(0, train.currentStation.spawnPoints.Length)]);
				}
			}
		}
		if (released.Count > 0)
		{
			foreach (var r in released)
			{
				passangers.Remove(r);
				// The global in-train counter is clamped at zero after each removal.
				GameController.Instance.passangersInTrain--;
				if (GameController.Instance.passangersInTrain < 0)
				{
					GameController.Instance.passangersInTrain = 0;
				}
			}
		}
	}

	Transform GetNearestExitNode(Vector3 pos)
	{ 
		// With both door sides at the station, every exit node is a candidate; otherwise only
		// nodes on the open side count, with the left side checked first.
		if (train.currentStation.leftDoors && train.currentStation.rightDoors)
		{
			var list = new List<Transform>();
			foreach (var a in exitNodes)
			{
				list.Add(a.transform);
			}
			var comparer = new Utils.TransformDistanceCompararer(pos);
			list.Sort(comparer);
			return list[0];
		}
		else
		{
			if (DoorsController.Instance.isLeftDoorsOpen())
			{
				var list = new List<Transform>();
				foreach (var a in exitNodes)
				{
					if (a.left)
					{
						list.Add(a.transform);
					}
				}
				var comparer = new Utils.TransformDistanceCompararer(pos);
				list.Sort(comparer);
				return list[0];
			}
			if (DoorsController.Instance.isRightDoorsOpen())
			{
				var list = new List<Transform>();
				foreach (var a in exitNodes)
				{
					if (!a.left)
					{
						list.Add(a.transform);
					}
				}
				var comparer = new Utils.TransformDistanceCompararer(pos);
				list.Sort(comparer);
				return list[0];
			}
		}
		// Reached when the station lacks a door side and neither side is open.
		return null;
	}

	void OnTriggerEnter(Collider col)
	{
		// Any collider under a PassangerController counts, so each of a passenger's child
		// colliders calls OnReach.
		var passanger = col.transform.GetComponentInParent<PassangerController>();
		if (passanger)
		{
			passanger.OnReach();
		}
	}
}
