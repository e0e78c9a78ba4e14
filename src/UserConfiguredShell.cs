/*
 * Serializable record pairing a shell ID with colour tint overrides; it has no behaviour.
 */
using UnityEngine;
[System.Serializable]
public class UserConfiguredShell
{
    public int userConfiguredShellID;
    public int shellID;

    public Color[] deflagrationColorTintOverride;

    //spawn
    public Color forceSpawnPrefabObjectTintOverride;
}
