/*
 * One horizontal row of the sequencer. init stores the row's index, sizes its BoxCollider and
 * sprite to the song length plus 5 seconds, converted to pixels, and colours it by role.
 * PlaceTrigger and PlaceCam build a time trigger or camera setting that starts no earlier than 0
 * and hand it to the loaded level. Both return the ID passed in.
 */
using UnityEngine;

public class GUI_SequenceLine : MonoCached {
	
	public int lineIndex;
	public UISprite lineSprite;
	public UIAnchor anchor;
	
	// Use this for initialization
	public void init (int _lineIndex, bool _cameraline = false, bool _timeline = false, bool _addbutton = false, Camera cam = null, bool wave = false) {
		
		lineIndex = _lineIndex;
	
		BoxCollider box = GetComponent<BoxCollider>();
		Vector3 sizeTemp = box.size;
		// Width in pixels is (songlength + 5) * secondInPixel; e.g. a 60 s song at 10 px per
		// second gives 650.
		sizeTemp.x = (GUI_Sequencer.instance.songlength+5)*GUI_Sequencer.instance.secondInPixel;
		box.size = sizeTemp;
		
		Vector3 centerTemp = box.center;
		// Putting the centre at half the width makes the collider run from local x 0 to the full
		// width instead of being centred on the pivot.
		centerTemp.x = sizeTemp.x*0.5f;
		box.center = centerTemp;
		
		// The role flags are checked in the order camera, timeline, add button, wave, and the
		// first true one wins; a row with none of them gets the striped colour.
		if(_cameraline)
		{
			
			if(anchor)
			{
				anchor.enabled = false;
				anchor.uiCamera = cam;
				anchor.enabled = true;
				
			}
			
			lineSprite.color = new Color(0.8f,0.8f,0.8f,0.8f);
			
		} else if (_timeline){
			lineSprite.color = Color.black;
		} else if (_addbutton){
			

			if(anchor)
			{
				anchor.enabled = false;
				anchor.uiCamera = cam;
				anchor.enabled = true;
				
			}
			
		} else if (wave){
		
			lineSprite.color = Color.clear;
			
		}else{
			
			// Even rows are the darker grey (0.3) and odd rows the lighter one (0.5), both at half
			// alpha, giving alternating stripes.
			if(lineIndex % 2 == 0){
				
				lineSprite.color = new Color(0.3f,0.3f,0.3f,0.5f);
			}else{
				lineSprite.color = new Color(0.5f,0.5f,0.5f,0.5f);
			}
		}

		// Rounded up to whole pixels; e.g. 650.4 becomes 651.
		lineSprite.width = Mathf.CeilToInt((GUI_Sequencer.instance.songlength+5)*GUI_Sequencer.instance.secondInPixel);
		
	}
	
	public int PlaceTrigger(int _triggerid, int _triggerChannel, float _startTime, float _duration, int _userConfiguredFrameID, int _userConfiguredConeID, int _userConfiguredShellID, int _placedObjectID, int _pipeIndex){
		
		UserConfiguredTimeTrigger trigger = new UserConfiguredTimeTrigger();
		trigger.timeTriggerID = _triggerid;
		trigger.triggerChannel = _triggerChannel;
		trigger.startTime = _startTime;
		// A start time below zero is clamped to 0; e.g. -0.3 is stored as 0.
		if(trigger.startTime < 0){trigger.startTime = 0;}
		trigger.duration = _duration;
		trigger.lineIndex = lineIndex;
		trigger.userConfiguredFrameID = _userConfiguredFrameID;
		trigger.userConfiguredConeID = _userConfiguredConeID;
		trigger.userConfiguredShellID = _userConfiguredShellID;
		trigger.pipeIndex = _pipeIndex;
		trigger.placedObjectID = _placedObjectID;
		
		// If the level rejects the trigger, the trigger's channel is deleted and the sequencer's
		// content and timeline are rebuilt; the ID that was passed in is returned either way.
		if(!Level.instance.userConfiguratedLevelref.AddTimeTrigger(trigger)){
			
			Level.instance.userConfiguratedLevelref.DeleteTimeTrigger(_triggerChannel);
			GUI_Sequencer.instance.AddContentUserConfCategory();
			StartCoroutine(GUI_Sequencer.instance.CreateTimeLine());
		}
		
		return trigger.timeTriggerID;
	}

	public int PlaceCam(int _camid, string _cameraname, float _startTime, float _duration){
		
		UserConfiguredCameraSetting cameraSetting = new UserConfiguredCameraSetting();
		cameraSetting.cameraSettingID = _camid;
		cameraSetting.name = _cameraname;
		cameraSetting.startTime = _startTime;
		if(cameraSetting.startTime < 0){cameraSetting.startTime = 0;}
		cameraSetting.duration = _duration;
		
		Level.instance.userConfiguratedLevelref.AddCameraTimeSetting(cameraSetting);
		
		// The result of AddCameraTimeSetting is not checked; the ID that was passed in is always
		// returned.
		return cameraSetting.cameraSettingID;
	}
}
