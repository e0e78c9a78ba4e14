/*
 * Save dialog: Init prefills the field with the level name minus "%_" and focuses it, and Save,
 * for a name that is not whitespace, renames the current level, persists through
 * UserConfigured.Save and hides the screen.
 */
using UnityEngine;

public class GUI_Save : MonoBehaviour {
	
	public UIInput input;
	
	public void Init(){
		
		input.value = Level.instance.userConfiguratedLevelref.name.Replace("%_","");
		input.Select();

        Singleton<TrackingManager>.Instance.TrackEvent("Enter Savescreen", true);		
	}
	
	public void Save(){
		if(!Util.isWhiteSpace(input.value)){	
			Level.instance.userConfiguratedLevelref.name = input.value;
			UserConfigured.instance.Save();
			pelsara_PanelManager.instance.HideScreenInst("SaveScreen",string.Empty,false,false,false);

            Singleton<TrackingManager>.Instance.TrackEvent("Saved Scene", true);
		}
	}
}
