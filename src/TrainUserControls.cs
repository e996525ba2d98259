/*
 * Handles the player's cab controls and cameras. vertical, clamped to 0..1, drives the lever
 * animation. Above speed 4 it turns on the camera shake tweens, which get higher targets when
 * vertical exceeds 0.5. At a station, the camera button switches between the cab camera and the
 * station camera. The doors button toggles the doors on the correct sides and respawns the next
 * train or reports a win when the route ends. It also moves the view outside or inside according
 * to the new door state, and raises openWindow, which ChooseWindow listens to. The static flags
 * CanMove, enableOtherCams and tryEndRoute carry state shared with other scripts.
 */
using UnityEngine;

public class TrainUserControls : MonoBehaviour
{
    /// <summary>
    /// camIndex cycles from 0 to this value in ChangeCam, and 0 means the main camera.
    /// </summary>
    private const int camN = 6; 
    public static TrainUserControls Instance;

    public delegate void ChooseWindow();
    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does not throw.
    /// </summary>
    public static event ChooseWindow openWindow = delegate () { };

    private Train train;
    private float _vertical;
    public float vertical
    {
        get
        {
            return _vertical;
        }
        set
        {
            // For example, setting 1.3 stores 1 and setting -0.2 stores 0.
            _vertical = Mathf.Clamp01(value);
        }
    }
    public PeopleInTrain pt;
    public TrainController tc;

    public Animator richagAnim;
    public Animator camAnim;

    public Camera camInside;
    public GameObject cameraGUIButton;
    public GameObject[] CamObjects = new GameObject[4];
    public GameObject guiCam;
    public GameObject camKabina;
    public GameObject trainMesh;
    public GameObject MainCam;

    public TweenRotation actionCamRot;
    public TweenPosition[] actionCamPos = new TweenPosition[5];
    /// <summary>
    /// The base and raised Y targets for each of the five shake tweens, used in Update.
    /// </summary>
    private float[] tempTweenY = new float[5];
    private float[] tempMaxTweenY = new float[5];

    //Флаг о возможности смены камер
    public bool canSwitchCamera;

    //Огни в последнем вагоне
    public GameObject[] Lights;

    public static bool CanMove;

    //Флаг того, что можно переключать камеры, когда начинается движение поезда
    public static bool enableOtherCams;

    public static bool tryEndRoute;

    public bool OpenChoose;
    private int camIndex;

    private static ChooseWindow tg;

    private void Start()
    {
        Instance = this;
        tryEndRoute = false;
        enableOtherCams = false;
        train = GetComponent<Train>();
        UITweenHelper.Instance.slidersTween.PlayForward();
        // For example, a target Y of 1.00 gives a base of 1.02 and a raised target of 1.07; this
        // needs five actionCamPos entries.
        for (int i = 0; i < 5; i++)
        {
            tempTweenY[i] = actionCamPos[i].to.y + 0.02f;
            tempMaxTweenY[i] = tempTweenY[i] + 0.05f;
        }
    }

    private void Update()
    {
        if (richagAnim.gameObject.activeInHierarchy)
        {
            richagAnim.SetFloat("SpeedLevel", vertical);
        }
        // The targets are set again every frame, so the shake height follows the lever at once.
        if (tc.speed > 4)
        {
            for (int i = 0; i < 5; i++)
            {
                actionCamPos[i].enabled = true;
            }
            actionCamRot.enabled = true;
            if (vertical > 0.5f)
            {
                for (int i = 0; i < 5; i++)
                {
                    actionCamPos[i].to = new Vector3(actionCamPos[i].to.x, tempMaxTweenY[i],
                        actionCamPos[i].to.z);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    actionCamPos[i].to = new Vector3(actionCamPos[i].to.x, tempTweenY[i],
                        actionCamPos[i].to.z);
                }
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                actionCamPos[i].enabled = false;
            }
            actionCamRot.enabled = false;
        }
        // While other cameras are locked, every extra camera is hidden each frame and the main
        // camera comes on once speed passes 0.1.
        if (enableOtherCams)
        {
            guiCam.SetActive(true);
        }
        else
        {
            guiCam.SetActive(false);
            foreach (GameObject cam in CamObjects)
            {
                cam.SetActive(false);
            }
            if (tc.speed > 0.1f)
            { 
                MainCam.SetActive(true);
            }
        }
    }

    //Нажата кнопка сменить камеру
    public void SwitchCamera()
    {
        // Station-only; the switch waits 0.5 s for the button animation, and GoInside and
        // GoOutside cancel a pending switch.
        if (train.currentStation)
        {
            if (camAnim.gameObject.activeInHierarchy)
            {
                camAnim.SetTrigger("Click");
            }
            Invoke("RealSwitch", 0.5f);
        }
    }

    //Нажата кнопка открытия/закрытия дверей
    public void SwitchDoors()
    {
        if (train.currentStation)
        {
            if (camAnim.gameObject.activeInHierarchy)
            {
                camAnim.SetTrigger("Click");
            }
            TrainSpeedControlManager.Instance.ticketForOut = false;
            Invoke("RealSwitchDoors", 0f);
        }
    }

    //Переключение дверей
    private void RealSwitchDoors()
    {
        GameController.Instance.EnableSpeed();

        // Runs once per end of route: it respawns the next train, and may open the window, or it
        // reports a win when there is no next spawner.
        if (tryEndRoute)
        {
            if (train.nextSpawner != null)
            {
                train.nextSpawner.RespawnTrain();
                if (OpenChoose)
                {
                    openWindow();
                }
            }
            else
            {
                NGameMenu.Instance.OnWon();
            }
            tryEndRoute = false;
        }

        if (!train.canMove && NGameMenu.Instance.State == NGameMenu.EState.WaitForLeverAction)
        {
            if (train.nextSpawner != null)
            {
                train.nextSpawner.RespawnTrain();
            }
            else
            {
                NGameMenu.Instance.OnWon();
            }
        }

        //Если двери с обоих сторон - переключаем все двери
        if (train.currentStation.leftDoors && train.currentStation.rightDoors)
        {
            DoorsController.Instance.SwitchAllDoors();
        }
        else if (train.currentStation.leftDoors)
        {
            DoorsController.Instance.SwitchAllDoors(train.trainController.follower.forward);
        }
        else if (train.currentStation.rightDoors)
        {
            DoorsController.Instance.SwitchAllDoors(!train.trainController.follower.forward);
        }

        // These checks run after the doors toggle and need opposite door states, so at most one of
        // them runs per press. The first moves outside and opens the choose window once; the
        // second goes back inside and re-enables driving help.
        if (GameController.Instance.IsTrainStopped && camInside.gameObject.activeSelf && !DoorsController.Instance.isOpenDoors())
        {
            GameController.Instance.Handle.SetActive(false);
            VoiceManager.Instance.isStation = true;
            VoiceManager.Instance.VoiceButtonStatus();
            GoOutside();
            DoorsSound.Instance.PlayOpen();
            SoundPlayer.Instance.Play("train_pneumo", 0.4f);
            SetSliders(false);

            if (OpenChoose)
            {
                OpenChoose = false;
                openWindow();
            }
        }
        if (GameController.Instance.IsTrainStopped && !camInside.gameObject.activeSelf && DoorsController.Instance.isOpenDoors())
        {
            GoInside();
            GameController.Instance.Handle.SetActive(true);
            VoiceManager.Instance.isStation = false;
            VoiceManager.Instance.VoiceButtonStatus();
            DoorsSound.Instance.PlayClose();
            SoundPlayer.Instance.Play("trainArrive", 0.8f);
            UIDoorsButton.lockedDoors = true;

            HelpSpeedUI.Instance.visibleHelp = true;
            pt.CheckPeopleAfter();
            TrainSpeedControlManager.Instance.RecomendationMove();
            SetSliders(true);
        }
    }

    private void SetSliders(bool active)
    {
        // Hiding the sliders also turns off speedHelp, so the up arrow stays hidden until
        // something enables it again.
        if (active)
        {
            UITweenHelper.Instance.slidersTween.PlayForward();
            GameController.Instance.activateHelp = true;
        }
        else
        {
            UITweenHelper.Instance.slidersTween.PlayReverse();
            GameController.Instance.activateHelp = false;
            GameController.Instance.speedHelp = false;
        }
    }

    //Переключение между камерами
    private void RealSwitch()
    {
        if (camInside.gameObject.activeSelf)
        {
            GoOutside();
        }
        else
        {
            GoInside();
        }
    }

    /// <summary>
    /// Switches at once, unlike SwitchCamera, which is delayed and works only at a station.
    /// </summary>
    public void CamButtonClick()
    {
        if (camInside.gameObject.activeSelf)
        {
            GoOutside();
        }
        else
        {
            GoInside();
        }
    }

    public void GoInside()
    {
        CancelInvoke("RealSwitch");

        camInside.gameObject.SetActive(true);
        if (train.currentStation)
        {
            train.currentStation.stationCamera.gameObject.SetActive(false);
        }

        // Driving from inside is marked as not movable through CanMove until GoOutside sets it
        // again.
        CanMove = false;
        
        if (camKabina)
        {
            camKabina.SetActive(true);
        }

        if (trainMesh)
        {
            trainMesh.SetActive(false);
        }
    }

    public void GoOutside()
    {
        CancelInvoke("RealSwitch");
        // Without a station camera nothing changes, and the view stays inside.
        if (train.currentStation && train.currentStation.stationCamera)
        {
            CDebug.Log("Going outside to " + train.currentStation.name + " cam: " + train.currentStation.stationCamera.name);
            camInside.gameObject.SetActive(false);
            train.currentStation.stationCamera.gameObject.SetActive(true);

            if (train.currentStation.stationCamera.gameObject.GetComponent<TweenPosition>())
            {
                // The station camera tweens restart from their beginning on each switch out.
                train.currentStation.stationCamera.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
                train.currentStation.stationCamera.gameObject.GetComponent<TweenPosition>().PlayForward();
            }
            if (train.currentStation.stationCamera.gameObject.GetComponent<TweenRotation>())
            {
                train.currentStation.stationCamera.gameObject.GetComponent<TweenRotation>().ResetToBeginning();
                train.currentStation.stationCamera.gameObject.GetComponent<TweenRotation>().PlayForward();
            }

            CanMove = true;

            if (camKabina)
            {
                camKabina.SetActive(false);
            }

            if (trainMesh)
            {
                trainMesh.SetActive(true);
            }
        }
    }

    public void ChangeCam()
    {
        // For example, at 6 the index becomes 7, wraps to 0 and turns on the main camera.
        camIndex++;
        if (camIndex > camN)
        {
            camIndex = 0;
        }

        foreach (GameObject cam in CamObjects)
        {
            cam.SetActive(false);
        }
        if (camIndex != 0)
        {
            CamObjects[camIndex].SetActive(true);
        }
        else
        {
            MainCam.SetActive(true);
        }
    }
    
    private void MotionCam()
    {
        // Turns on CamObjects[camIndex] and then increments, so indices 0 to 3 are used in turn
        // and 4 wraps back to 0.
        if (camIndex > 3)
        {
            camIndex = 0;
            foreach (GameObject cam in CamObjects)
            {
                cam.SetActive(false);
            }
            CamObjects[camIndex].SetActive(true);
        }
        else
        {
            foreach (GameObject cam in CamObjects)
            {
                cam.SetActive(false);
            }
            CamObjects[camIndex].SetActive(true);
        }

        camIndex++;
    }

    //Свет
    public void LightsChange()
    {
        // Each light is flipped on its own, so lights that start in different states stay
        // different.
        foreach (GameObject light in Lights)
        {
            light.SetActive(!light.activeSelf);
        }
    }

}
