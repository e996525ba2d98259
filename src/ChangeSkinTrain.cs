/*
 * Swaps the train body texture in the menu and remembers which colour swatch the player picked for
 * each train. Picks are stored in PlayerPrefs under "trainColor" plus MenuController's current
 * train index. The texture index is that swatch plus colorOffset, which SetColorTrain sets.
 * SetColor saves the swatch, applies the texture through ChangeSkin and moves the highlight with
 * SetLastCurrent, while LoadSkin reapplies a saved pick with an explicit offset; each applied
 * texture is also handed to SkinSave.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSkinTrain : MonoBehaviour
{
	public static ChangeSkinTrain Instance;
	
	[Header("Materials Trains")]
    public Renderer[] MainVagon = new Renderer[4];  

    [Header("Textures for Trains")]
    public Texture[] mVagonTexture = new Texture[12];

	public Image[] CurrentColor;
	
	public static int selectedSkin;
	public static int selectedTrain;
	public static int N;
	public static bool startMenu;
    public Image[] ColorInterface;  
    public Color32[] AllColors;
    private int colorOffset;

    void Awake() 
    {
		// Awake resets the shared statics, so values left from an earlier scene load are cleared,
		// then shows the first colour set (offset 0).
		Instance = this;
        selectedSkin = 0;
        selectedTrain = 0;
        N = 4;	
        startMenu = true;
        colorOffset = 0;
        // Requires ColorInterface and AllColors to hold at least four entries.
        for (int i = 0; i < 4;i++) 
        {
            ColorInterface[i].color = AllColors[i];
        }        
    }

	public void ChangeSkin(int i)
    {        
        int trainNum = MenuController.Instance.currentTrain;        
        // Setting the texture on sharedMaterial changes every renderer that uses this material,
        // not only this one.
        MainVagon[trainNum].sharedMaterial.SetTexture("_MainTex", mVagonTexture[i]);
		SkinSave.SetSkin(MainVagon[trainNum].sharedMaterial.GetTexture("_MainTex"));
	}

	public void LoadSkin(int offset)
	{
        int trainNum = MenuController.Instance.currentTrain;
        // Texture index is the colour-set offset plus the saved swatch for this train (default 0).
        // For example, offset 4 with saved swatch 2 uses mVagonTexture[6].
        int i = offset + PlayerPrefs.GetInt("trainColor" + trainNum, 0);
		MainVagon[trainNum].sharedMaterial.SetTexture("_MainTex", mVagonTexture[i]);
		SkinSave.SetSkin(MainVagon[trainNum].sharedMaterial.GetTexture("_MainTex"));
	}

    /// <summary>
    /// The argument is an offset into AllColors and the texture list, so train 4 shows AllColors[4]
    /// to AllColors[7]; AllColors needs at least train + 4 entries.
    /// </summary>
    public void SetColorTrain(int train) 
    {
        colorOffset = train;
        for (int a = 0; a < 4; a++) 
        {
            ColorInterface[a].color = AllColors[train + a];
        }        
    }
    
	public void SetColor(int i)
    {
        // The raw swatch index is saved before the offset is added, so LoadSkin and SetLastCurrent
        // can reuse it with any offset.
        PlayerPrefs.SetInt("trainColor" + MenuController.Instance.currentTrain, i);
        PlayerPrefs.Save();
        i = i + colorOffset;   
		ChangeSkin(i);
	    SetLastCurrent();
    }

	public void SetLastCurrent()
    {
		foreach(Image im in CurrentColor)
		{
		  im.enabled = false;
		}
        // The saved swatch indexes CurrentColor directly, so it must be smaller than that array's
        // length.
        CurrentColor[PlayerPrefs.GetInt("trainColor" + MenuController.Instance.currentTrain, 0)].enabled = true;
    }
}
