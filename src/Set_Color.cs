/*
 * Serializable record pairing a name and numeric ID with a Color.
 */
using UnityEngine;

[System.Serializable]
public class Set_Color
{
    public string name;
    public int colorID;
    public Color color;
}
