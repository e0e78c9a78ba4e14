/*
 * Runs the firework show screen. StartFireworks hides the start panel, zeroes the shared level
 * timer, fills the shoot queue, starts the camera show and plays the level's song once, and starts
 * video recording a frame later if record is on. Update shows the running time and, once the timer
 * passes the song length, stops recording, switches the background music and opens the result
 * screen. Pause flips between stopped and running through Time.timeScale and the song's play
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_InGame : MonoBehaviour
{
    public UILabel timeLabel;
    /// <summary>
    /// Cleared by StartFireworks and set when the result screen opens; it keeps Update from
    /// reopening that screen every frame and makes Pause do nothing afterwards.
    /// </summary>
    public bool opendResultScreen;
    public bool record = false;
    public UISprite recordRedDot;

    void Init()
    {
        SingletonComponent<CameraMechanic>.instance.GoToFirstCam();
        Singleton<TrackingManager>.Instance.TrackEvent("Enter Play Firework");
    }

    void StartFireworks()
    {
        pelsara_PanelManager.HideScreen("InGame", "ButtomPanelStart", false);
        
        opendResultScreen = false;
        staticinfo.started = true;
        SingletonComponent<TimeSinceLevelStarted>.instance.time = 0;
        // init spawn
        SingletonComponent<TriggerMechanic>.instance.FillShootQueueFromSequencer();
        SingletonComponent<CameraMechanic>.instance.StartShow();
        // No looping, because the end of this clip ends the show: Update compares the timer with
        // clip.length.
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.loop = false;
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.clip = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip;
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.time = 0;
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.Play();
		
		if (record)
			StartCoroutine(StartVideoRec());
        
		SingletonComponent<BackGoundSound>.instance.Stop();
    }
	
	/// <summary>
	/// Defers the recorder start by one frame, until after StartFireworks has returned.
	/// </summary>
	IEnumerator StartVideoRec()
	{
		yield return null;
        SingletonComponent<VideoRecord>.instance.StartRecord();
	}
    
    public void ToggleRecord()
    {
        record = !record;
        recordRedDot.color = record ? Color.red : Color.white;
    }

    void BackToMenu()
    {
        SingletonComponent<GUI_Loading>.instance.LoadMain();
    }

    void Pause()
    {
        if (!opendResultScreen)
        {
            // Only a scale of exactly 1 counts as running; any other value is treated as paused
            // and resumes to 1.
            if (Time.timeScale == 1)
            {
                SingletonComponent<LevelSpecificInstances>.instance.audioSource.Pause();
                pelsara_PanelManager.ShowScreen("InGamePause", "", true);
                Time.timeScale = 0;
            }
            else
            {
                SingletonComponent<LevelSpecificInstances>.instance.audioSource.Play();
                pelsara_PanelManager.HideScreen("InGamePause", "", false);
                Time.timeScale = 1;
            }
        }
    }

    void Update()
    {
        if (Application.loadedLevel != 2)
        {
            if (SingletonComponent<TimeSinceLevelStarted>.instance != null)
            {
                if (staticinfo.started)
                {
                    // Example: time 75.4321 gives 01:15:432, as (int)time / 60 = 1, floor(75.4321
                    // % 60) = 15 and floor(0.4321 * 1000) = 432; the millisecond part is capped at
                    // 999.
                    timeLabel.text = string.Format("{0:00}:{1:00}:{2:000}",
                        (int)SingletonComponent<TimeSinceLevelStarted>.instance.time / 60,
                        Mathf.Floor((SingletonComponent<TimeSinceLevelStarted>.instance.time % 60)),
                        ((SingletonComponent<TimeSinceLevelStarted>.instance.time - Mathf.Floor(SingletonComponent<TimeSinceLevelStarted>.instance.time)) * 1000) < 1000 ? Mathf.Floor((SingletonComponent<TimeSinceLevelStarted>.instance.time - Mathf.Floor(SingletonComponent<TimeSinceLevelStarted>.instance.time)) * 1000) : 999);
                }
                else
                {
                    timeLabel.text = "00:00:000";
                }
            }

            if (staticinfo.started && !opendResultScreen && SingletonComponent<TimeSinceLevelStarted>.instance.time > SingletonComponent<LevelSpecificInstances>.instance.audioSource.clip.length)
            {
                SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
								
				if (record)
					SingletonComponent<VideoRecord>.instance.StopRecording();

                pelsara_PanelManager.HideScreen("InGame", "", true);
                pelsara_PanelManager.HideScreen("InGamePause", "", false);
                pelsara_PanelManager.ShowScreen("Result", "", false, true);
                opendResultScreen = true;
            }
        }
    }
}
