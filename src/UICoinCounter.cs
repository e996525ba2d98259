/*
 * Shows passenger and silver counts and overwrites the saved silver balance with the given value;
 * NGameMenu reads GameOver on a win.
 */
using UnityEngine;

public class UICoinCounter : MonoBehaviour
{
    public static UICoinCounter Instance;
    public bool GameOver;
    public UILabel passangersLabel;
    public UILabel silverLabel;

    void Awake()
    {
        Instance = this;
    }

    public void SetData(int passangers, int silver)
    {
        passangersLabel.text = "" + passangers;
        silverLabel.text = "" + silver;
        Stats.Silver = silver;
    }
}
