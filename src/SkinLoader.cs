/*
 * Puts the texture whose name matches the saved skin on every train renderer; with no match
 * nothing changes.
 */
using UnityEngine;

public class SkinLoader : MonoBehaviour
{
    public static SkinLoader Instance;
    public Texture[] textures;

    void Awake()
    {
        Instance = this;
    }

    public void LoadSkin()
    {
        Texture skin = System.Array.Find(textures, t => t != null && t.name == SkinSave.GetSkin());
        if (skin == null)
        {
            return;
        }
        foreach (Train train in GameController.Instance.trains)
        {
            foreach (Renderer r in train.GetComponentsInChildren<Renderer>())
            {
                // Setting the shared material changes every renderer that uses that material, not
                // only the trains.
                r.sharedMaterial.SetTexture("_MainTex", skin);
            }
        }
    }
}
