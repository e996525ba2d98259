/*
 * Keeps flat lists of the left and right Doors of every car in GameController's trains, so one
 * call switches a whole side and one query covers the whole train. UpdateDoors must run after the
 * trains change; until then the lists stay empty or stale.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoorsController : MonoBehaviour
{
    public static DoorsController Instance;
    private List<Doors> leftDoors = new List<Doors>();
    private List<Doors> rightDoors = new List<Doors>();

    void Awake()
    {
        Instance = this;
    }

    public void UpdateDoors()
    {
        leftDoors.Clear();
        rightDoors.Clear();
        foreach (Train train in GameController.Instance.trains)
        {
            leftDoors.AddRange(train.leftDoors);
            rightDoors.AddRange(train.rightDoors);
        }
    }

    public void SwitchAllDoors()
    {
        SwitchAllDoors(true);
        SwitchAllDoors(false);
    }

    public void SwitchAllDoors(bool left)
    {
        foreach (Doors door in left ? leftDoors : rightDoors)
        {
            door.Switch();
        }
    }

    public bool isOpenDoors()
    {
        // A leaf reports open only once its move has finished, so this turns true about one
        // duration after switching open and stays true until a closing leaf settles.
        return isLeftDoorsOpen() || isRightDoorsOpen();
    }

    public bool isLeftDoorsOpen()
    {
        return leftDoors.Exists(door => door.open);
    }

    public bool isRightDoorsOpen()
    {
        return rightDoors.Exists(door => door.open);
    }
}
