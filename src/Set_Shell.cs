/*
 * Serializable settings for one shell: burst timing and height, spawned effects, colors, launch
 * effect, sounds and preview data.
 */
using System;
using UnityEngine;
[System.Serializable]
public class Set_Shell
{
    public string name;
    public int shellID;
    public string guiAtlasSpriteName;
    public float deflagrationHeight;
    public float deflagrationTime;
    /// <summary>
    /// Shell.Init scales deflagrationTime by a random factor within plus or minus this fraction, so
    /// a time of 2 with 0.05 fires between 1.9 and 2.1 seconds.
    /// </summary>
    public float deflagrationTimeRandomPercent = 0.05f;
    public float lifetime;
    public Set_DeflagrationObject[] deflagrationSpawnObjects;
    public EffectColors[] effectcolors;
    public float force;
    public GameObject forceSpawnPrefab;
    public Color forceSpawnPrefabColorTint;
    public Set_EffectType shellType;
    public string description;
    public IconPart[] iconParts;
    public bool hasCracklingSound;
    public bool isVulcan;
    public string previewTextureString = string.Empty;
    public Texture previewTexture()
    {
        return Resources.Load("EffektPreviews/" + previewTextureString) as Texture;
    }
}
