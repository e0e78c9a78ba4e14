/*
 * Serializable record linking a user-configured cone ID to a coneID that Settings.GetCone
 * resolves.
 */
using UnityEngine;

[System.Serializable]
public class UserConfiguredCone
{
	public int userConfiguredConeID;

    public int coneID;

    public UserConfiguredCone()
    { 
    }
}
