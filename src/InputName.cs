/*
 * Fills the name field from the saved "namePlayer" value, or shows a localized prompt when none is
 * saved. SetInfo saves the typed name under that key.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputName : MonoBehaviour
{
    public Text inputName;
    public Text placeHolder;
    public InputField inputParam;

    void Start()
    {
        if (PlayerPrefs.HasKey("namePlayer"))
        {
            placeHolder.text = PlayerPrefs.GetString("namePlayer");
            inputName.text = PlayerPrefs.GetString("namePlayer");
        }
        else
        {
            placeHolder.text = Localizator.GetString("EnterName") + "...";
        }
    }

    public void SetInfo()
    {
        PlayerPrefs.SetString("namePlayer", inputName.text);
        PlayerPrefs.Save();
    }
}
