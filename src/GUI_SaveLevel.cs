using UnityEngine;
using System;

public class GUI_SaveLevel : MonoBehaviour {
	
	public UIInput inputLevelName;
	
	void Init()
	{
	
		
		// Names containing "$_" are translated through Loka; other names are shown after removing
		// "%_".
		if(Level.instance.userConfiguratedLevelref.name.Contains("$_"))
		{
			inputLevelName.value = Loka.instance.Translate(Level.instance.userConfiguratedLevelref.name.Replace("%_",""));
			
		} else {
			inputLevelName.value = Level.instance.userConfiguratedLevelref.name.Replace("%_","");
		}
		
		
		inputLevelName.Select();

        Singleton<TrackingManager>.Instance.TrackEvent("Enter Save from Placement or Sequencer", true);
	}
	
	void Cancel()
	{
	
		inputLevelName.DeSelect();
	}
	
	void Save()
	{
		if(!Util.isWhiteSpace(inputLevelName.value))
		{
			
			
			UserConfiguredLevel tempblueprintLevel = UserConfigured.instance.GetExactLevel(Level.instance.levelID, Level.instance.userConfiguratedLevelref.userConfiguredLevelID);
		
			
			// A level saved before ("%_" is gone from its name) is copied and added as a new entry
			// when it is saved under another name; otherwise the existing one is overwritten.
			if(!tempblueprintLevel.name.Contains("%_") && tempblueprintLevel.name != inputLevelName.value)
			{
				Debug.Log("Copied");
				tempblueprintLevel = tempblueprintLevel.Copy();
				UserConfigured.instance.AddUserConfiguredLevel(tempblueprintLevel);
				
			} else {
				Debug.Log("Overwrite");
				
			}

		

			inputLevelName.DeSelect();
			
			tempblueprintLevel.name = inputLevelName.value;
			tempblueprintLevel.date = DateTime.Now.ToBinary();
			UserConfigured.instance.Save();
			
			Singleton<TrackingManager>.Instance.TrackEvent("Saved Scene", true);
			
		}
		
		
	}
}
