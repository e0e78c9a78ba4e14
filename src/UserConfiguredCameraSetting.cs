/*
 * Serializable record of a named camera setting with a start time and duration. Copy builds a new
 * instance and copies each field, so later edits to the copy leave the source untouched.
 */
using UnityEngine;

[System.Serializable]
public class UserConfiguredCameraSetting
{
	public int cameraSettingID;
    public string name;

	public float startTime;
	public float duration = 0f;

    public UserConfiguredCameraSetting()
    { 

    }

    public UserConfiguredCameraSetting Copy()
    {
        UserConfiguredCameraSetting newSetting = new UserConfiguredCameraSetting();

        newSetting.cameraSettingID = cameraSettingID;
        newSetting.name = name;
        newSetting.startTime = startTime;
        newSetting.duration = duration;

        return(newSetting);
    }
}
