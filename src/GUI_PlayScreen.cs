/*
 * Glue for the choose menu: Init logs entry and stops every circle animation, PlayAnimations
 * starts them again, LoadLevel loads level 0, and LoadLevels and LoadSzenarios only set the static
 * flag GUI_LoadLevel.showSzenarios to false or true.
 */
using UnityEngine;

public class GUI_PlayScreen : SingletonComponent<GUI_PlayScreen> {

    public Animation[] circleAnimations;

    public void LoadLevel()
    {
        Level.instance.LoadLevel(0);
    }

    public void Init()
    {
        Singleton<TrackingManager>.Instance.TrackEvent("Enter Choose Menu", true);
        ResetAnimations();
    }

    public void LoadLevels()
    {
        // Static, so the value stays in place for whichever screen reads it next.
        GUI_LoadLevel.showSzenarios = false;
    }

    public void LoadSzenarios()
    {
        GUI_LoadLevel.showSzenarios = true;
    }

    public void PlayAnimations()
    {
        for (int i = 0; i < circleAnimations.Length; i++)
        {
            circleAnimations[i].Play();
        }
    }

    public void ResetAnimations()
    {
        for (int i = 0; i < circleAnimations.Length; i++)
        {
            circleAnimations[i].Stop();
        }
    }

	
}
