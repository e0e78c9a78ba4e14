/*
 * Serializable settings for one cone effect: timing, height, prefabs, colors, sounds and preview
 * data.
 */
using UnityEngine;
[System.Serializable]
public class Set_Cone
{
    public int coneID;
    public string name;
    public float delay;
    public float lifetime = 10;
    public string guiAtlasSpriteName;
    public float height;
    public GameObject deflagrationPrefab;
    public GameObject fireBallPrefab;
    public Set_EffectType shellType;
    public EffectColors[] effectcolors;
    public bool hasCracklingSound;
    public bool isVulcan;
    public string description;
    public IconPart[] iconParts;
    public string textureString;
    /// <summary>
    /// Loads from Resources under EffektPreviews; the as cast gives null if nothing loads or the
    /// asset is not a Texture.
    /// </summary>
    public Texture previewTexture()
    {
        return Resources.Load("EffektPreviews/" + textureString) as Texture;
    }
}
