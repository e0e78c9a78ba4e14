/*
 * Handles the pause menu buttons. goToSequencer stops recording and audio, restores time scale,
 * resets the timer, shoot and camera queues, level instances and the level, then shows the
 * sequencer with background music; goToMenu restores time scale and hands off to
 * GUI_Loading.LoadMain. Both turn recording off through ToggleRecord so the indicator dot follows.
 */
using UnityEngine;

public class GUI_IngamePause : MonoBehaviour
{
    public GUI_InGame ingame;
    void Save()
    {
        UserConfigured.instance.Save();
    }

    void goToSequencer()
    {
        SingletonComponent<VideoRecord>.instance.StopRecording();
        // Pause set the scale to 0, so it goes back to 1 before leaving.
        Time.timeScale = 1;
        staticinfo.started = false;
        SingletonComponent<TimeSinceLevelStarted>.instance.time = 0;
        SingletonComponent<TriggerMechanic>.instance.ClearShootQueue();
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.Stop();
        SingletonComponent<LevelSpecificInstances>.instance.ClearLevelInstances();
        SingletonComponent<CameraMechanic>.instance.ClearCameraQueue();
        SingletonComponent<CamMoveSwitcher>.instance.ResetCams();
        SingletonComponent<LevelSpecificInstances>.instance.audioSource.Stop();
        SingletonComponent<Level>.instance.userConfiguratedLevelref.ResetLevel();
        pelsara_PanelManager.HideScreen("InGame", "ButtomPanelStart", true, true);
        // start playing Background:
        SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
        if (ingame.record)
            ingame.ToggleRecord();
        pelsara_PanelManager.ShowScreen("Sequencer");
    }

    void goToMenu()
    {
        Time.timeScale = 1;
        if (ingame.record)
            ingame.ToggleRecord();
        SingletonComponent<GUI_Loading>.instance.LoadMain();
    }
}
