/*
 * Adds a large experience bonus at start when the build parameter unlock is set. In the editor
 * only, keys toggle autobot mode, skip the tutorial or add experience. Holding W forces speed 100
 * and zeroes tickets every frame; releasing W sets speed 20.
 */
using UnityEngine;

public class Cheat : MonoBehaviour {
	

	private void Start () {
		if (AMConfigsParser.AMBuildParamsInside.unlock)
		{
			Stats.Exp += 123499999;
		}
	}

	private void Update()
	{
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.S))
			{
				UISpeedLeveler.autobotMode = !UISpeedLeveler.autobotMode;
			}
			if (Input.GetKeyDown(KeyCode.T))
			{
				Tutorial.isFirstTime = false;
			}
			if (Input.GetKeyDown(KeyCode.R))
			{
				Stats.Exp += 99999;
			}
			if (Input.GetKey(KeyCode.W))
			{
				Train.player.trainController.speed = 100f;
                GameController.Instance.tickets = 0;
			}
            if (Input.GetKeyUp(KeyCode.W))
            {
                Train.player.trainController.speed = 20;
            }
        }
	}
	
}
