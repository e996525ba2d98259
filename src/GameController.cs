/*
 * Runs the in-game session. It totals passengers across TrainPassangersHolder objects, stops and
 * restarts trains, raises the win, and loads scenes. StopTrain, StopTrainChoose and StopCircle
 * hide Handle, play an arrival sound and start a coroutine that eases the player's throttle input
 * to zero. After the Lerp coroutine finishes, every train is frozen; Lerp2 leaves movement
 * enabled. The holder list is filled by UpdateHolders. Only GetNearestTarget fills it itself when
 * it is null, so the count properties and release methods expect it to have run already.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public UITexture SpeedHelp;
    public GameObject Handle;
    public bool speedHelp = true;
    public bool activateHelp = true;
    public bool endLevel = false;

	private static GameController _instance;
	/// <summary>
	/// Returns the cached instance. Otherwise it takes the first GameController found in the scene.
	/// If there is none, it adds a new one, named "_GameController", to the object from
	/// Utils.CreateEmpty.
	/// </summary>
	public static GameController Instance
	{
		get
		{
		    if (_instance != null)
			{
				return _instance;
			}
			else
			{
				var inst = Object.FindObjectOfType<GameController>();
				if (inst != null)
				{
					_instance = inst;
					return _instance;
				}
				else
				{
					_instance = Utils.CreateEmpty().gameObject.AddComponent<GameController>();
					_instance.name = "_GameController";
					return _instance;
				}
			}
		}
	}
	
	public GameObject[] UI;
	public UILabel passangersCountLabel;
	public UILabel moneyLabel;
	public UILabel moneyTweensLabel;
	private UITweener[] moneyTweens;

	public int tickets;
	public int maxTickets;
    public int tripsNow; 
    public int passangersInTrain;
    public int passangersTransfered;
    public int tutorialPassangersTransferedToWin;
    public int[] passangersTransferedToWin;
    public int vagonCount;

    /// <summary>
    /// A currentSpawner of -1 means the tutorial target is used; otherwise the target is indexed by
    /// the current train prefab.
    /// </summary>
    public int currentpassangersTransferedToWin
    {
        get
        {
            if (TrainSpawnManager.currentSpawner == -1)
                return tutorialPassangersTransferedToWin;
            return passangersTransferedToWin[TrainSpawnManager.currentPrefab];
        }
    }

    [HideInInspector]
    public bool moveTrain = true;

	/// <summary>
	/// Each of these totals walks every holder, so holders must not be null.
	/// </summary>
	public int passangersCountTotal
	{
		get
		{
			int count = 0;
			foreach (var holder in holders)
			{
				count += holder.count;
			}
			return count;
		}
	}
	public int passangersMaxCount
	{
		get
		{
			int capacity = 0;
			foreach (var holder in holders)
			{
				capacity += holder.capacity;
			}
			return capacity;
		}
	}
	public int passangersToExitCount
	{
		get
		{
			int count = 0;
			foreach (var holder in holders)
			{
				count += holder.passangersForRelease.Count;
			}
			return count;
		}
	}
	public Train[] trains;
	private List<TrainPassangersHolder> holders;

	private float lastMoney;

	/// <summary>
	/// With no player train this counts as stopped; otherwise the train is stopped below 0.01
	/// speed.
	/// </summary>
	public bool IsTrainStopped
	{
		get
		{
			if (Train.player != null)
			{
				return Train.player.trainController.speed < 0.01f;
			}
			return true;
		}
	}
	/// <summary>
	/// Asks each holder for its target nearest pos, sorts the targets by distance and returns the
	/// first; with no holders, targets[0] throws.
	/// </summary>
	public Transform GetNearestTarget(Vector3 pos)
	{
		if (holders == null)
		{
			UpdateHolders();
		}
		List<Transform> targets = new List<Transform>();
		foreach (var holder in holders)
		{
			targets.Add(holder.GetTarget(pos));
		}

		Utils.TransformDistanceCompararer compararer = new Utils.TransformDistanceCompararer(pos);
		targets.Sort(compararer);
		return targets[0];
	}

    /// <summary>
    /// The empty delegate means the events can be raised without a null check, as damageEvent is in
    /// Update.
    /// </summary>
    public static event ChooseWindow openWindow = delegate
    {
    };

    public static event ReverseTrain reverseEvent = delegate
    {
    };

    public static event TestDamage damageEvent = delegate
    {
    };

    void Awake()
    {
        endLevel = false;
    }

    void Update()
    {
        // The J key recomputes the speed stats for the current prefab, then raises damageEvent.
        if (Input.GetKeyDown(KeyCode.J))
        {
			CDebug.Log("Тестовый износ.");
            Stats.SetSpeedTrain(TrainSpawnManager.currentPrefab);
            Stats.SetSpeedTrainFill(TrainSpawnManager.currentPrefab);
            damageEvent();
        }
		if (passangersCountLabel)
		{
		    passangersCountLabel.text = passangersInTrain + "/" + currentpassangersTransferedToWin;
		}
		// This is checked every frame during the Game state: GameOver is set before OnWon is
		// called.
		if (tickets >= maxTickets && NGameMenu.Instance.State == NGameMenu.EState.Game)
		{
		    UICoinCounter.Instance.GameOver = true;
		    NGameMenu.Instance.OnWon();
		}
	}

    public void SetHelpSpeed()
    {
        speedHelp = activateHelp;
    }

	public void UpdateHolders()
	{
		holders = new List<TrainPassangersHolder>(FindObjectsOfType<TrainPassangersHolder>());
	}


    public void StopTrain()
    {
        Handle.SetActive(false);
        reverseEvent();

		SoundPlayer.Instance.Play("metroarrive", 0.4f);

		StartCoroutine("Lerp");
    }

    /// <summary>
    /// Same as StopTrain, but it also counts a trip, recomputes speed stats and opens the choice
    /// window.
    /// </summary>
    public void StopTrainChoose()
    {
        Handle.SetActive(false);
        reverseEvent();
        tripsNow++;
        Stats.SetSpeedTrain(TrainSpawnManager.currentPrefab);
        Stats.SetSpeedTrainFill(TrainSpawnManager.currentPrefab);

		SoundPlayer.Instance.Play("metroarrive", 0.4f);
        
		StartCoroutine("Lerp");
        TrainUserControls.Instance.OpenChoose = true;
    }

    /// <summary>
    /// Stops at once with no easing. When endLevel is false, StartTrain re-enables movement
    /// straight away, so only the throttle and moveTrain stay cleared.
    /// </summary>
    public void StopTrain2()
    {
		CDebug.Log("StopTrain2");
        Handle.SetActive(true);
        foreach (var train in trains)
        {
            train.canMove = false;
        }
        moveTrain = false;
        Train.player.trainUserController.vertical = 0;
        if (!endLevel)
        {
            StartTrain();
        }
    }

    /// <summary>
    /// Eases the throttle like StopTrain but uses Lerp2, so canMove and moveTrain are left
    /// unchanged.
    /// </summary>
    public void StopCircle()
    {
		
        Handle.SetActive(false);
        Train.player.trainUserController.OpenChoose = true;
		SoundPlayer.Instance.Play("metroarrive", 0.4f);
        StartCoroutine("Lerp2");
    }

    /// <summary>
    /// Returns the TrainSpawner nearest pos; it throws if the scene has none.
    /// </summary>
    TrainSpawner GetSpawner(Vector3 pos)
    {
        Utils.TransformDistanceCompararer compararer = new Utils.TransformDistanceCompararer(pos);
        List<TrainSpawner> listSpawners = new List<TrainSpawner>(FindObjectsOfType<TrainSpawner>());
        List<Transform> targets = new List<Transform>();
        foreach (var holder in listSpawners)
        {
            targets.Add(holder.transform);
        }
        targets.Sort(compararer);
        return targets[0].GetComponent<TrainSpawner>();
    }

    public void StartTrain()
    {
        foreach (var train in trains)
        {
            train.canMove = true;
        }
    }

	public void GoToDepo()
	{
		SceneManager.LoadScene("menu");
	}


	public void MarkAllHoldersToRelease()
	{
		foreach (var holder in holders)
		{
			holder.MarkPassangersForRelease();
		}
	}

	public bool HasAnyHoldersToRelease()
	{
		foreach (var holder in holders)
		{
			if (holder.passangersForRelease.Count > 0)
			{
				return true;
			}
		}
		return false;
	}

	public delegate void ChooseWindow();

    public delegate void ReverseTrain();

    public delegate void TestDamage();

    float duration = 1f;
    /// <summary>
    /// t rises from 0 to 1 over duration. With duration 1, at 0.25 s the throttle is 0.75 ×
    /// startNum; after end, Mathf.Lerp clamps t, so the throttle stays 0.
    /// </summary>
    System.Collections.IEnumerator Lerp()
    {
		float end = Time.time + duration;
        float startNum = Train.player.trainUserController.vertical;
        // The loop keeps running past the time limit until the speed has also dropped to 0.1 or
        // less.
        while (Time.time < end || Train.player.trainController.speed > 0.1f)
        {
            float t = (end - Time.time) / duration;
            t = 1f - t;
            Train.player.trainUserController.vertical = Mathf.Lerp(startNum, 0f, t);
            yield return null;
        }
        foreach (var train in trains)
        {
            train.canMove = false;
        }
        moveTrain = false;
    }

    System.Collections.IEnumerator Lerp2()
    {
		float end = Time.time + duration;
		float startNum = Train.player.trainUserController.vertical;
        while (Time.time < end || Train.player.trainController.speed > 0.1f)
        {
            float t = (end - Time.time) / duration;
            t = 1f - t;
			Train.player.trainUserController.vertical = Mathf.Lerp(startNum, 0f, t);
            yield return null;
        }
    }

    public void MenuStaticLoader()
    {
        CustomLevelLoader.LoadLevel("menu");
    }

    public void RestartStaticLoader()
    {
        CustomLevelLoader.LoadLevel("game");
    }

    /// <summary>
    /// Sets only moveTrain; the per-train canMove flags are switched by StartTrain.
    /// </summary>
    public void EnableSpeed()
    {
        Handle.SetActive(true);
        moveTrain = true;
    }

    public void onUI()
    {
        foreach (GameObject ui in UI)
        {
            ui.SetActive(true);
        }
    }

    public void offUI()
    {
        foreach (GameObject ui in UI)
        {
            ui.SetActive(false);
        }
    }
}
