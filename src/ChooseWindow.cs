/*
 * Shows the summary window at a stop and animates the silver tally for passengers gained and
 * tickets charged. The window opens when TrainUserControls raises openWindow, or when U is
 * pressed. It hides the top bars, doors window and pause icon, then plays the window tweens. The
 * passenger gain is shown first, and the ticket charge is chained after the passenger fade ends.
 * SilverTemp starts from Stats.Silver and carries the running total. The anim flag blocks both
 * buttons until Off clears it. Start also picks the avatar and rank images from the saved player
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChooseWindow : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can reach the window only after it has run.
    /// </summary>
    public static ChooseWindow Instance;

    [Header("Основные данные:")]
    public Text Silver;
    public Text LVL;
    public Text PassangersOnce;
    public Text TicketsOnce;

    [Header("Интерфейс:")]
    public UISprite Pause;
    public GameObject[] TopContainers;
    public GameObject Window;
    public GameObject DoorsWindow;
    public TweenTransform[] animWindow;
    public Color32[] colors;

    [Header("Персонажи:")]
    public Image[] Avatar;
    public Image[] Zvanie; 

    //FLags
    private bool anim;

    /// <summary>
    /// Filled in from outside before the window opens, and reset to 0 once its animation has
    /// applied it.
    /// </summary>
    [HideInInspector]
    public int numPassangers;

    [HideInInspector]
    public int numTickets;

    private int SilverTemp;
    private int lvlPlayer;

    /// <summary>
    /// Lets passenger silver be added once per window cycle; AnimatePass clears it and ContinueWork
    /// sets it again.
    /// </summary>
    private bool change = true;

    /// <summary>
    /// The event is static, so subscribing only while enabled keeps it from calling a disabled
    /// window.
    /// </summary>
    private void OnEnable()
    {
        TrainUserControls.openWindow += OpenAnimation;
    }

    private void OnDisable()
    {
        TrainUserControls.openWindow -= OpenAnimation;
    }

    private void Start()
    {
       
        Instance = this;
        SilverTemp = Stats.Silver;
        Silver.text = "" + SilverTemp;
        // lvlPlayer must be set here, before ActivatePers reads it; a saved level of 14 is shown
        // as 15 and picks character 1.
        LVL.text = "" + (lvlPlayer = PlayerPrefs.GetInt("lvlP", 0) + 1);
        int numP = ActivatePers();
        Avatar[numP].enabled = true;
        Zvanie[numP].enabled = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            OpenAnimation(); 
        }
    }

    //Анимируем окно, если все данные выставлены
    private void OpenAnimation()
    {
        CDebug.Log("numP=" + numPassangers);
        Window.SetActive(true);
        ChangeBars(false);

        // anim is set inside the loop, so with an empty animWindow array the buttons are not
        // blocked.
        foreach (TweenTransform tween in animWindow)
        {
            anim = true;
            tween.PlayForward();
        }

        PassangersOnce.color = colors[0];
        TicketsOnce.color = colors[1];

        // Tickets start here only when there are no passengers; otherwise Lerp starts them after
        // the passenger fade.
        if (numPassangers > 0)
        {
            Passangers();
        }
        else
        {
            PassangersOnce.enabled = false;
            if (numTickets > 0)
            {
                Tickets();
            }
            else
            {
                TicketsOnce.enabled = false;
            }
        }
    }

    //Продолжить поездку
    public void DoneWork()
    {
        if (!anim)
        {
            Window.SetActive(false);
            NGameMenu.Instance.OnWon();
        }
    }

    //Закрыть и играть дальше
    public void ContinueWork()
    {
        if (!anim)
        {
            // Reverses the window tweens, brings the bars back and re-arms the passenger bonus for
            // the next stop.
            foreach (TweenTransform tween in animWindow)
            {
                anim = true;
                tween.PlayReverse();
            }
            DoorsActivate();
            change = true;
        }
    }

    //Закончить анимацию
    public void Off()
    {
        anim = false;
    }

    //Появляются двери и параметры
    public void DoorsActivate()
    {
        ChangeBars(true);
    }

    //Включение и выключение контейнеров
    private void ChangeBars(bool status)
    {
        foreach (GameObject containers in TopContainers)
        {
            containers.SetActive(status);
        }

        DoorsWindow.SetActive(status);
        Pause.enabled = status;
    }

    //Пассажиры
    private void Passangers()
    {
        PassangersOnce.text = " + " + numPassangers;
        // The number appears after 0.5 s and starts moving and fading after 1 s, so it is visible
        // for half a second first.
        Invoke("EnableNum", 0.5f);
        Invoke("AnimatePass", 1f);
    }

    //Подключить пассажиров
    private void EnableNum()
    {
        PassangersOnce.enabled = true;
    }

    //Анимация пассажиров
    private void AnimatePass()
    {
        PassangersOnce.GetComponent<TweenTransform>().PlayForward();
        StartCoroutine("Lerp",true);
        // For example, 3 passengers at a balance of 10 add 30 silver; a repeat call before
        // ContinueWork only refreshes the label.
        if (change)
        {
            change = false;
            SilverTemp += numPassangers * Stats.GetBalanceSilver();
        }
        Silver.text = "" + SilverTemp;
        CDebug.Log("NUMPASS = " + numPassangers);
        CDebug.Log("SILVER=" + SilverTemp);
        UICoinCounter.Instance.SetData(numPassangers, SilverTemp);
        numPassangers = 0;
    }

    //Билеты
    private void Tickets()
    {
        TicketsOnce.enabled = true;
        TicketsOnce.text = " - " + numTickets;
        Invoke("AnimateTickets", 1f);
    }

    //Анимация билетов
    private void AnimateTickets()
    {
        TicketsOnce.GetComponent<TweenTransform>().PlayForward();
        StartCoroutine("Lerp", false);
        // Not guarded by change: for example, 2 tickets at a TicketScore of 5 subtract 10 silver
        // each time this runs.
        SilverTemp -= numTickets * Stats.TicketScore;
        Silver.text = "" + SilverTemp;
        numTickets = 0;
    }

    float duration = 1.0f;
    /// <summary>
    /// t rises from 0 to 1 over duration; with 0.25 s left of 1 s, t is 0.75, so the text is
    /// three-quarters faded toward clear.
    /// </summary>
    IEnumerator Lerp(bool pasAnim)
    {
        float end = Time.time + duration;
        Color startNum;
        if (pasAnim)
        {
            startNum = PassangersOnce.color;
        }
        else
        {
            startNum = TicketsOnce.color;
        }
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1f - t;

            if (pasAnim)
            {
                PassangersOnce.color = Color.Lerp(startNum, Color.clear, t);
            }
            else
            {
                TicketsOnce.color = Color.Lerp(startNum, Color.clear, t);
            }
            
            yield return null;
        }
        //Подключаем второй фактор
        if (pasAnim && numTickets > 0)
        {
            PassangersOnce.enabled = false;
            Tickets();
        }
        else
        {
            TicketsOnce.enabled = false;
        }

    }

    //Активация нужного персонажа и звания
    private int ActivatePers()
    {
        int numPers = 0;
        if (lvlPlayer >= 60)
        {
            numPers = 3;
        }
        else if (lvlPlayer >= 40)
        {
            numPers = 2;
        }
        else if (lvlPlayer >= 15)
        {
            numPers = 1;
        }
        return numPers;
    }
}
