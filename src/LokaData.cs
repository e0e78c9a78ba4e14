using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The localisation asset: every entry, looked up by key; an unknown key gives null.
/// </summary>
public class LokaData : ScriptableObject
{
    public List<LokaObject> entries = new List<LokaObject>();

    public LokaObject FindByKey(string key)
    {
        return entries.Find(e => e.Key == key);
    }
}
