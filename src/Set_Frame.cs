/*
 * Serializable settings for one frame type: pipe counts and layout, fuze, prefab, heights,
 * configurator visibility and preview data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Set_Frame
{
    public string name;
    public int frameID;
    public int pipeCount;
    public int angularPipesLeft;
    public int angularPipesRight;
    public int fuzeID;
    /// <summary>
    /// Defaults to 4 by 2 unless it is set in the inspector.
    /// </summary>
    public Vector2 pipeArrangement = new Vector2(4, 2);
    public GameObject prefab;
    public Set_EffectType shellType;
    public string guiAtlasSpriteName;
    public IconPart[] iconParts;
    public bool showInConfigurator = true;
    public string description;
	public float frameHeight;
	public float orbHeight;
	public string textureString = string.Empty;
    public bool forceFuzeType;
    public int forcedFuzeType;

    /// <summary>
    /// Loads from Resources under GestellPreviews; the as cast gives null if nothing loads or the
    /// asset is not a Texture.
    /// </summary>
    public Texture texture()
    {
        return Resources.Load("GestellPreviews/" + textureString) as Texture;
    }
}
