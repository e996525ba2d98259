/*
 * Steers and moves one train every physics step toward a target transform taken from its
 * RouteFollower. The player train derives speed from the TrainUserControls throttle and maxSpeed.
 * Other trains copy the player's speed, turn rate and follower damping so coupled wagons keep
 * pace, while event trains keep their own speed. maxSpeed comes from Stats for the saved train
 * choice and is refreshed through GameController's reverse and damage events.
 */
using UnityEngine;

public class TrainController : MonoBehaviour
{
    /// <summary>
    /// Each instance overwrites this in Awake, so it holds whichever controller woke last.
    /// </summary>
    public static TrainController Instance;
    public string displaySpeed = "";
    public float koefSpeed = 3.6f;
    public bool isEventTrain;
    public string speedometer;
    public RouteFollower follower;
    public float maxSpeed = 0;
    public float speed;
    public float angularSpeed;
    public float acceleration;

    public Transform target;
    public bool fixY;
    private float fixedY;

    private Train train;
    private TrainUserControls controls;

    private Rigidbody rbTrain;

    void Awake()
    {
        Instance = this;
        
        if (follower)
        {
            // target is copied once here; a follower assigned later does not update it.
            target = follower.target;
        }
        fixedY = transform.position.y;
        train = GetComponent<Train>();
        controls = GetComponent<TrainUserControls>();
        rbTrain = GetComponent<Rigidbody>();
		maxSpeed = Stats.GetSpeedTrain(PlayerPrefs.GetInt("playerTrain", 0));
        CDebug.Log("Максимальная скорость поезда = " + maxSpeed);
        // These static event subscriptions are removed in OnDestroy so a destroyed controller is
        // not called.
        GameController.reverseEvent += SetWear;
        GameController.damageEvent += SetWear;
    }

    void OnDestroy()
    {
        GameController.reverseEvent -= SetWear;
        GameController.damageEvent -= SetWear;
    }

    void Start()
    {

    }

    public void FixedUpdate()
    {
        if (!train.isPlayer)
        {
            if (!isEventTrain)
            {
                speed = Train.player.trainController.speed;
                angularSpeed = Train.player.trainController.angularSpeed;
                follower.damper = Train.player.trainController.follower.damper;
            }
            else
            {
                follower.damper = 10;
            }
        }
        else
        {
            var lastSpeed = speed;
            // Eases speed toward maxSpeed scaled by throttle, at a rate set by acceleration and
            // frame time.
            speed = Mathf.Lerp(speed, maxSpeed * controls.vertical, Time.deltaTime * acceleration);
			// When slowing, the drop is applied twice: if the lerp takes 10 down to 9, speed ends
			// at 8.
			if (lastSpeed > speed)
				speed -= (lastSpeed - speed);
            // A false canMove forces zero speed every step and also blocks MovePosition below.
            if (!train.canMove) speed = 0;
            // The readout is speed times koefSpeed to one decimal: speed 10 with the default 3.6
            // shows "36.0", followed by displaySpeed on the next line.
            speedometer = (speed * koefSpeed).ToString("0.0") + "\n" + displaySpeed;
            // Damper and turn rate scale with speed but never drop below 5: speed 40 gives damper
            // 8 and angularSpeed 5 (4 clamped); speed 100 gives 20 and 10.
            follower.damper = speed / 5;
            if (follower.damper < 5)
            {
                follower.damper = 5;
            }
            angularSpeed = speed / 10;
            if (angularSpeed < 5)
            {
                angularSpeed = 5;
            }
        }
        var t = target.position - transform.position;
        if (fixY)
        {
            t.y = fixedY;
        }
        // Turns partway toward the target each step; with fixY set, the result is reduced to its
        // yaw so the train stays level.
        var toRot = Quaternion.LookRotation(t);
        var rot = Quaternion.Lerp(transform.rotation, toRot, Time.deltaTime * angularSpeed);
        if (fixY)
        {
            rot = Quaternion.Euler(0, rot.eulerAngles.y, 0);
        }
        transform.rotation = rot;
        // Advances along the new forward direction by speed times frame time; rotation is applied
        // even when canMove is false, but position is not.
        var pos = transform.position + transform.forward * speed * Time.deltaTime;
        if (fixY)
        {
            pos.y = fixedY;
        }
        if (train.canMove)
        {
            rbTrain.MovePosition(pos);
        }
    }

    void SetWear()
    {
        // Reloads maxSpeed from Stats using the static prefab index from TrainSpawnManager rather
        // than the saved preference.
        maxSpeed = Stats.GetSpeedTrain(TrainSpawnManager.currentPrefab);
        CDebug.Log("Поменяли скорость на " + maxSpeed);
    }
}
