using UnityEngine;

/// <summary>
/// A fuze type of the catalogue. name is a Loka key; speed is the delay in seconds from one pipe
/// to the next, 0 fires all pipes at once.
/// </summary>
[System.Serializable]
public class Set_Fuze
{
    public int fuzeID;
    public string name;
    public float speed;
    public Color color;
}
