/*
 * Shows stats for one of four metro lines. Start fills linesStat with localized names and fixed
 * figures. SetLineData sets the name, fades it in with LerpText and starts Lerp. Lerp counts the
 * numbers from the last completed line's values (0 before any selection) to the new line's values
 * over duration seconds, then stores the new values as the last ones.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LinesData : MonoBehaviour 
{
    public static LinesData Instance;

    string pasText;
    string stationsText;

    /// <summary>
    /// The counts are floats so they can go straight through Mathf.Lerp.
    /// </summary>
    public struct LineInfo
    {
        public string Name;
        public float Distance;
        public float Stations;
        public float PeopleTraffic;
    }

    LineInfo[] linesStat = new LineInfo[4];
    public Text NameLine;
    public Text NumStations;
    public Text Distance;
    public Text Peoples;
    float lastStations;
    float lastDistance;
    float lastPeoples;
    float duration = 2f;
    float durationText = 1f;
    // Use this for initialization
    void Start () 
    {

        Instance = this;
        linesStat[0].Name = Localizator.GetString("line_blue");
        linesStat[0].Distance = 7;
        linesStat[0].Stations = 3;
        linesStat[0].PeopleTraffic = 60;

        linesStat[1].Name = Localizator.GetString("line_red");
        linesStat[1].Distance = 8;
        linesStat[1].Stations = 3;
        linesStat[1].PeopleTraffic = 70;

        linesStat[2].Name = Localizator.GetString("line_green");
        linesStat[2].Distance = 9;
        linesStat[2].Stations = 3;
        linesStat[2].PeopleTraffic = 90;

        linesStat[3].Name = Localizator.GetString("line_purple");
        linesStat[3].Distance = 14;
        linesStat[3].Stations = 4;
        linesStat[3].PeopleTraffic = 130;

        pasText = Localizator.GetString("ss_pass");
        stationsText = Localizator.GetString("ss_stations");
	}
	
    

    public void SetLineData(int i) 
    {
        NameLine.text = linesStat[i].Name;
        // Both coroutines are stopped by name before restarting, so a quick second selection does
        // not leave two loops writing the same texts.
        StopCoroutine("LerpText");
        StopCoroutine("Lerp");
        StartCoroutine("LerpText");
        StartCoroutine("Lerp", i);
    }

    IEnumerator LerpText()
    {
        float end = Time.time + durationText;
        NameLine.color = Color.clear;
        while (Time.time < end)
        {
            float t = (end - Time.time) / durationText;
            t = 1f - t;
            // Blends from the current colour rather than a fixed start, so each frame covers
            // fraction t of what remains, giving an eased fade.
            NameLine.color = Color.Lerp(NameLine.color, Color.white, t);
           
            yield return null;
        }
    }

    IEnumerator Lerp(int i)
    {
        float end = Time.time + duration;
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1f - t;
            // The cast truncates: going from 0 to 7 km, t = 0.5 shows "3 km".
            NumStations.text = string.Empty + (int)Mathf.Lerp(lastStations, linesStat[i].Stations, t) + " " + stationsText;
            Distance.text =  string.Empty + (int)Mathf.Lerp(lastDistance, linesStat[i].Distance, t) + " km";
            Peoples.text = string.Empty + (int)Mathf.Lerp(lastPeoples, linesStat[i].PeopleTraffic, t) + " " + pasText;
            yield return null;
        }
        // Final values are written after the loop because the last frame may stop short of t = 1.
        // An interrupted run never reaches here, so the next run starts from the older values.
        lastDistance = linesStat[i].Distance;
        Distance.text = string.Empty + lastDistance + " km";
        lastStations = linesStat[i].Stations;
        NumStations.text = string.Empty + lastStations + " " + stationsText;
        lastPeoples = linesStat[i].PeopleTraffic;
        Peoples.text = string.Empty + lastPeoples + " " + pasText;
    }
}
