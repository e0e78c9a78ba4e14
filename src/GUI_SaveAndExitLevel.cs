/*
 * Save dialog opened from the results. Init prefills the name field with the current level's name
 * minus "%_", passed through Loka.Translate when the name contains "$_". For a name that is not
 * whitespace, Save writes the name and a timestamp to the stored level and persists it, then
 * leaves through Menu. Menu runs Cancel, turns recording off if it is on, and loads the main menu.
 */
using UnityEngine;
using System;

public class GUI_SaveAndExitLevel : MonoBehaviour {
	
	public GUI_InGame ingame;
	public UIInput inputLevelName;

	// Use this for initialization
	void Init () {
		
		
		if(Level.instance.userConfiguratedLevelref.name.Contains("$_"))
		{
			inputLevelName.value = Loka.instance.Translate(Level.instance.userConfiguratedLevelref.name.Replace("%_",""));
			
		} else {
			inputLevelName.value = Level.instance.userConfiguratedLevelref.name.Replace("%_","");
		}

		inputLevelName.Select();
		
        
        Singleton<TrackingManager>.Instance.TrackEvent("Enter SaveScreen from Result", true);		
	}
	
	void Save () {
		if(!Util.isWhiteSpace(inputLevelName.value))
		{
			
			Singleton<TrackingManager>.Instance.TrackEvent("Saved Scene", true);
			
			
			// Looks up the stored entry by the loaded level's level ID and user configured level
			// ID.
			UserConfiguredLevel tempblueprintLevel = UserConfigured.instance.GetExactLevel(Level.instance.levelID, Level.instance.userConfiguratedLevelref.userConfiguredLevelID);
			
			// A level whose name lacks "%_" is saved as a new copy when it is given another name;
			// otherwise it is overwritten in place.
			if(!tempblueprintLevel.name.Contains("%_") && tempblueprintLevel.name != inputLevelName.value)
			{
				// From here on, the name and date below are written to the object Copy returned,
				// which is the one just added.
				tempblueprintLevel = tempblueprintLevel.Copy();
				UserConfigured.instance.AddUserConfiguredLevel(tempblueprintLevel);
				
			}
			
			tempblueprintLevel.name = inputLevelName.value;
			// Stored as the long returned by DateTime.ToBinary, so any reader must convert it back
			// with DateTime.FromBinary.
			tempblueprintLevel.date = DateTime.Now.ToBinary();
			UserConfigured.instance.Save();
			
			inputLevelName.DeSelect();
			
			Menu();
		}
		
		
	}
	
	void Menu()
	{
		Cancel();
		
        if (ingame.record)
        {
            ingame.ToggleRecord();
        }

		GUI_Loading.instance.LoadMain();
	}
	
	void CancelButton(){
	
		inputLevelName.DeSelect();
	}
	
	void Cancel()
	{
		
		Time.timeScale = 1;
		
		staticinfo.started = false;
		
		TimeSinceLevelStarted.instance.time = 0;
		
		TriggerMechanic.instance.ClearShootQueue();
		
		CameraMechanic.instance.ClearCameraQueue();
		
		CamMoveSwitcher.instance.ResetCams();
		
		Level.instance.userConfiguratedLevelref.ResetLevel();
		
		LevelSpecificInstances.instance.audioSource.Stop();
		
	}
	
}
