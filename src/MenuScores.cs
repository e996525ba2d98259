/*
 * Shows saved silver and gold in two Text labels at Start and whenever CheckScores is called
 * again; checkAccess forwards train ownership to Stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScores : MonoBehaviour
{
    public static MenuScores Instance;
    public Text silver;
    public Text gold;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CheckScores();
    }

    public bool checkAccess(int i)
    {
        return Stats.IsTrainAvailable(i);
    }

    public void CheckScores()
    {
        silver.text = Stats.Silver.ToString();
        gold.text = Stats.Gold.ToString();
    }
}
