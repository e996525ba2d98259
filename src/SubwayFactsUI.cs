/*
 * Shows a "did you know" screen. Each Awake picks a fact number from 1 to 7 and saves the next
 * number. Start fades the title and the fact in from clear to their scene colours. The localized
 * texts are filled in after 0.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubwayFactsUI : MonoBehaviour
{
    public Text Main;
    public Text Fact;

    public float durationLerp;

    private Color finalFact;
    private Color finalMain;

    private int numFact;

    private void Awake()
    {
        // A stored 7 is shown and 8 is saved; on the next run 8 wraps to 1 and 2 is saved.
        numFact = PlayerPrefs.GetInt("numFact", 1);
        if (numFact > 7)
        { 
            numFact = 1;
        }
        PlayerPrefs.SetInt("numFact", numFact + 1);
        PlayerPrefs.Save();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The scene colours are captured before the texts are cleared, so the fade has a target.
        finalFact = Fact.color;
        finalMain = Main.color;

        Fact.color = Color.clear;
        Main.color = Color.clear;

        StartCoroutine("Lerp");

        Invoke("Loc", 0.2f);
    }

    private void Loc()
    {
        Main.text = Localizator.GetString("didyouknow");
        Fact.text = Localizator.GetString("fact" + numFact);
    }

    /// <summary>
    /// Both texts start from Fact's cleared colour, and t goes from 0 to 1 over durationLerp.
    /// </summary>
    IEnumerator Lerp()
    {
        float end = Time.time + durationLerp;
        Color startNum = Fact.color;
        while (Time.time < end)
        {
            float t = (end - Time.time) / durationLerp;
            t = 1f - t;
            Fact.color = Color32.Lerp(startNum, finalFact, t);
            Main.color = Color32.Lerp(startNum, finalMain, t);
            yield return null;
        }
    }
}
