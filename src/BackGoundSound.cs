/*
 * Loops background music on one AudioSource and switches it between a menu clip and a placement
 * clip taken from Settings. Two flags record which clip is playing, so a repeated request does not
 * restart it. Stop clears both flags, so the next request plays again. Menu music starts on Start.
 */
using UnityEngine;

public class BackGoundSound : SingletonComponent<BackGoundSound>
{
    public AudioSource audioSource;
    public bool playingMenuBack;
    public bool playingMenuPlacementBack;

    private void Start()
    {
        PlayMenuBackGround();
    }

    public void Stop()
    {
        playingMenuBack = false;
        playingMenuPlacementBack = false;
        audioSource.Stop();
    }
    public void PlayMenuBackGround() 
    {
        if (!playingMenuBack)
        {
            // Without a Settings instance, the menu branch plays whatever clip the source already
            // holds.
            if (Settings.instance)
            {
                audioSource.clip = Settings.instance.soundsettings.backGroundMenu;
            }
            audioSource.loop = true;
            audioSource.Play();
            playingMenuBack = true;
            playingMenuPlacementBack = false;
        }
    }
    public void PlayPlacementBackGround()
    {
        Debug.Log("PLAYING");
        if (!playingMenuPlacementBack)
        {
            audioSource.clip = Settings.instance.soundsettings.backGroundMenuPlacement;
            audioSource.loop = true;
            audioSource.Play();
            // The flags are swapped, so a later PlayMenuBackGround call switches back.
            playingMenuBack = false;
            playingMenuPlacementBack = true;
        }
    }

}
