/*
 * Serializable music track: name, album name and audio clip.
 */
using UnityEngine;
[System.Serializable]
public class Set_Track
{
    public string name;
    public string albumname;
    public AudioClip clip;
}
