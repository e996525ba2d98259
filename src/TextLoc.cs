/*
 * Fills the Text component on the same object with the string Localizator returns for key, 0.2
 * seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLoc : MonoBehaviour
{
	public string key;
	Text text;
	void Start()
	{
		text = GetComponent<Text>();
		Invoke("Loc", 0.2f);
	}

	void Loc()
	{
		text.text = Localizator.GetString(key);
	}
}
