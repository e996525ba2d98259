/*
 * Spawns the player's train at scene start on the spawner for the chosen route, using the
 * locomotive and wagon prefabs at the saved train index, then loads the skin. The static
 * currentSpawner and currentPrefab carry the choice; Awake refreshes currentPrefab from
 * PlayerPrefs and copies currentSpawner into NumRouteLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class TrainSpawnManager : MonoBehaviour
{
	[Header("Routes from 0 to 3:")]
	[Range(0f, 3f)]
	public int NumRouteLevel;
	public List<TrainSpawner> spawners;
	public List<Train> mainPrefab;
	public List<Train> vagonPrefab;
	public static int currentSpawner = -1;
	public static int currentPrefab = -1;
	void Awake()
    {
		currentPrefab = PlayerPrefs.GetInt("playerTrain", 0);
		NumRouteLevel = currentSpawner;
    }

	void Start()
	{		
		// With both indices set, e.g. currentSpawner 2 and saved train 1, spawners[2] gets
		// mainPrefab[1] and vagonPrefab[1]; with currentSpawner still -1, spawner 0 and prefab 0
		// are used.
		if (currentSpawner != -1 && currentPrefab != -1)
		{
			spawners[currentSpawner].trainPrefab = mainPrefab[currentPrefab];
			spawners[currentSpawner].vagonPrefab = vagonPrefab[currentPrefab];
			spawners[currentSpawner].SpawnTrain();
		}
		else
		{
			spawners[0].trainPrefab = mainPrefab[0];
            spawners[0].vagonPrefab = vagonPrefab[0];
			spawners[0].SpawnTrain();
		}
        // Runs after SpawnTrain, so the spawned train exists when the skin is loaded.
        SkinLoader.Instance.LoadSkin();
	}
}
