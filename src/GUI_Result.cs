/*
 * Fills the result screen's star rows and handles its buttons. init has CalcPoints compute the
 * scores, lights as many sprites in each row as there are stars, hides the pause screen and sets
 * timeScale back to 1. Replay and Sequencer first call Cancel, which resets time, queues, cameras,
 * level state, music and level instances before the next screen is shown.
 */
using UnityEngine;

public class GUI_Result : MonoBehaviour {
	
	public UISprite[] beatSyncSprites;
	public UISprite[] hightLevesSprites;
	public UISprite[] effectVariationSprites;
	public UISprite[] overAllSprites;
	public GameObject button;
    public GUI_InGame ingame;
	
	// Use this for initialization
	public void init () {
		
		// Must run before the star fields below are read, because they are read straight
		// afterwards.
		CalcPoints.instance.GetPoints();
		SetPoints(beatSyncSprites,CalcPoints.instance.beatPointStars);
		SetPoints(hightLevesSprites,CalcPoints.instance.effectHightStars);
		SetPoints(effectVariationSprites,CalcPoints.instance.effectVariationStars);
		// The overall row shows the rounded average of the three scores; e.g. 2, 3 and 3 stars
		// give 8/3 ≈ 2.67, which lights 3.
		SetPoints(overAllSprites,Mathf.RoundToInt((CalcPoints.instance.beatPointStars + CalcPoints.instance.effectHightStars + CalcPoints.instance.effectVariationStars) / 3f));
        pelsara_PanelManager.HideScreen("InGamePause",string.Empty,false,false,false);
		
		Time.timeScale = 1;
		
		Singleton<TrackingManager>.Instance.TrackEvent("Enter Resultscreen", true);
		
	}
	
	void SetPoints(UISprite[] sprites, int points)
	{
		for(int i = 0; i < sprites.Length; i++)
		{
			// The first points sprites turn white and the rest black; e.g. 2 points on 5 sprites
			// lights indices 0 and 1, zero lights none, and more points than sprites lights all of
			// them.
			if(i < points)
			{
				sprites[i].color = new Color(1,1,1,1);
				
			}
			else
			{
				sprites[i].color = new Color(0,0,0,1);
				
			}
		}
	}
	
	
	void Save()
	{
        pelsara_PanelManager.ShowScreen("SaveLevel",string.Empty,true,false,false,false);
	}
	
	void Replay()
	{
		
		Cancel();
		
		pelsara_PanelManager.ShowScreen("InGame",string.Empty,false,false,false,false);
	}
	
	void Menu()
	{
        pelsara_PanelManager.ShowScreen("SaveAndExitLevel",string.Empty,true,false,false,false);
	}
	
	void Sequencer()
	{
		Cancel();

        // ToggleRecord is only called while record is true, so the sequencer always opens with
        // recording off.
        if (ingame.record)
        {
            ingame.ToggleRecord();
        }

        pelsara_PanelManager.ShowScreen("Sequencer", string.Empty, false, false, false, false);
		
	}
	
	void Video(){
        // Rounded as on the screen, so 3, 4 and 4 stars give 4.
        Everyplay.SharedInstance.SetMetadata("Stars", Mathf.RoundToInt((CalcPoints.instance.beatPointStars + CalcPoints.instance.effectHightStars + CalcPoints.instance.effectVariationStars) / 3f));		
		VideoRecord.instance.Share();
	}
	
	void Pluginplay(){
		Everyplay.ShowSharingModal();	
		
	}
	
	void Cancel()
	{
		
		// Restores normal speed in case the game was paused, so the next screen does not run
		// frozen.
		Time.timeScale = 1;
		
		staticinfo.started = false;
		
		TimeSinceLevelStarted.instance.time = 0;
		
		TriggerMechanic.instance.ClearShootQueue();
		
		CameraMechanic.instance.ClearCameraQueue();
		
		CamMoveSwitcher.instance.ResetCams();
		
		Level.instance.userConfiguratedLevelref.ResetLevel();
		
		LevelSpecificInstances.instance.audioSource.Stop();
		
		LevelSpecificInstances.instance.ClearLevelInstances();
		
	}

}
