/*
 * Fills the train info panel for train index i, which must be 0 to 3. Name, passengers and weight
 * come from fixed arrays. Speed is Stats.GetSpeedTrain × 3.6 in kph, so a stat of 25 shows 90 kph,
 * and power is the stat × 2 after the prefix. Instance is set only in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoTrainsData : MonoBehaviour 
{
    
    public static InfoTrainsData Instance;

    string[] namesTrains = { "81-714.2М", "81-717.1", "AYG-27", "81-541N" };
    string[] maxSpeed = { "90 kph", "120 kph", "130 kph", "140 kph" };
    string[] maxOutPut = { "4х", "4х", "4х", "4х" };
    string[] weight = { "195t", "190t", "150t", "140t" };
    string[] peoples = { "120", "140", "200", "230" };
    public Text NameUI;
    public Text SpeedUI;
    public Text MaxPutUI;
    public Text PeopleUI;
    public Text WeightUI;
    
	// Use this for initialization
	void Start () 
    {
        Instance = this;
	}
    
    public void SetInfo(int i) 
    {
        NameUI.text = namesTrains[i];
        MaxPutUI.text = maxOutPut[i] + (int)(Stats.GetSpeedTrain(i) * 2) + "kW";
        SpeedUI.text = (int)(Stats.GetSpeedTrain(i) * 3.6f) + " kph";
        PeopleUI.text = peoples[i];
        WeightUI.text = weight[i];
    }
}
