/*
 * Serializable level entry: name, description, image, ID and scene name.
 */
using UnityEngine;
[System.Serializable]
public class Set_Level
{
    public string levelName;
    public string levelDescription;
    public Texture levelImage;
    public int levelID;
    public string sceneName;
}
