/*
 * Controls the game's start, pause and resume canvases and the skip-cutscene button. Pausing hides
 * the slider images, the custom canvas and the start canvas. Resuming shows the start canvas, and
 * shows the custom canvas and sliders only once tutor is false. UpdateInfo uses the "launchG"
 * preference to hide the skip button on the first launch and show it on every later launch.
 * MaySkip ends the cutscene, clears tutor and resumes with the full interface.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameNextButton : MonoBehaviour
{
    public static EndGameNextButton Instance;
    public GameObject CanvasCustom;
    public GameObject CanvasSpeed;
    public GameObject CanvasStart;
    public Image[] slidersIm;
    [HideInInspector]
    public bool tutor = true;

    //Skip button
    public GameObject SkipBtn;

    //Locked button
    public LocalizedUILabel unlockNext;
    private int levelPlayer, numMap;

    private bool accessBtn;
    private int howNext;

    void Start()
    {
        Instance = this;
        accessBtn = true;
        UpdateInfo();
    }

    public void MaySkip()
    {
        StartCutScene.Instance.SkipCut();
        Tumbler.Instance.Reset();
        // The order matters: tutor must be false before OnResume, or the custom canvas and sliders
        // stay hidden.
        StartCutScene.Instance.operation = 3;
        tutor = false;
        OnResume();
        OffSkip();
    }

    //Отключить возможность пропустить
    public void OffSkip()
    {
        SkipBtn.SetActive(false);
    }

    //Update data
    public void UpdateInfo()
    {
        // On the first run the key is missing, so the button stays hidden and the key is saved for
        // later runs.
        if (PlayerPrefs.HasKey("launchG"))
        {
            SkipBtn.SetActive(true);
        }
        else
        {
            SkipBtn.SetActive(false);
            PlayerPrefs.SetInt("launchG", 1);
            PlayerPrefs.Save();
        }

        howNext = PlayerPrefs.GetInt("howNext", 15);
    }

    //Next level btn
    public void NextLevel()
    {
        CustomLevelLoader.LoadLevel("menu");
    }

    //На паузу переходим
    public void OnPause()
    {
        foreach (Image slider in slidersIm)
        {
            slider.enabled = false;
        }
        CanvasCustom.SetActive(false);
        CanvasStart.SetActive(false);
    }

    //Нажали на кнопку старта игры
    public void StartGame()
    {
        CanvasSpeed.SetActive(true);
        OnResume();
    }

    //Снятие с паузы
    public void OnResume()
    {
        CanvasStart.SetActive(true);
        // tutor starts true and only MaySkip clears it, so until then resuming shows just the
        // start canvas.
        if (!tutor)
        {
            CanvasCustom.SetActive(true);
            foreach (Image slider in slidersIm)
            {
                slider.enabled = true;
            }
        }
    }

    void OnApplicationFocus()
    {
       // Hides the slider images whenever Unity sends this focus message.
       foreach (Image slider in slidersIm)
       {
            slider.enabled = false;
       }
    }
}
