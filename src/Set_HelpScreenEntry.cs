/*
 * Serializable help screen entry with a sort order, a headline flag, a texture, a positioned
 * prefab and text.
 */
using UnityEngine;
[System.Serializable]
public class Set_HelpScreenEntry
{
    public string screenName;

    public int sortNumber;
    public bool isHeadLine;
    public Texture texture;
    public Vector3 localPosPrefab = Vector3.zero;
    public GameObject prefab;
   

    public string description;
}
