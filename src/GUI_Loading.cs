/*
 * Returns to the main menu. LoadMain unloads audio and resets the sequencer button, then
 * LoadMainCo stops recording, clears the started flag and pause, shows the loader, waits until
 * panels stop moving, loads the main scene asynchronously, shows the main menu, plays menu music
 * and deletes levels whose names start with "%_".
 */
using UnityEngine;
using System.Collections;

public class GUI_Loading : SingletonComponent<GUI_Loading> {

    private bool loading = false;
    private bool isDone = false;
    private bool asyncInProgress = false;
    private AsyncOperation async;

    public void Destroy()
    {
        if (SingletonComponent<AVREC>.instance)
        {
            Destroy(SingletonComponent<AVREC>.instance.GetComponent<AVREC>());
        }
    }

    public void LoadMain()
    {
        UserConfigured.instance.UnloadAudio();
        SingletonComponent<GUI_Sequencer>.instance.ResetSequencerButton();
        StartCoroutine(LoadMainCo());
    }

    IEnumerator LoadMainCo()
    {
		SingletonComponent<VideoRecord>.instance.StopRecording();
		
        staticinfo.started = false;
        Time.timeScale = 1;
        pelsara_PanelManager.ShowScreen("Loader", "", false);
        while (pelsara_PanelManager.instance.ArePanelsMoving())
        {
            yield return new WaitForSeconds(0.1f);
        }

        SingletonComponent<BackGoundSound>.instance.Stop();
        AsyncOperation async = Application.LoadLevelAsync("main");
        yield return async;
        pelsara_PanelManager.ShowScreen("MainMenu", "", false);
        SingletonComponent<BackGoundSound>.instance.PlayMenuBackGround();
        UserConfigured.instance.DeleteLevelThatStarsWith("%_");
    }
}
