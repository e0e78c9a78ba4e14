using UnityEngine;

public class GUI_SequenceLine : MonoCached {
	
	public int lineIndex;
	public UISprite lineSprite;
	public UIAnchor anchor;
	
	// Use this for initialization
	public void init (int _lineIndex, bool _cameraline = false, bool _timeline = false, bool _addbutton = false, Camera cam = null, bool wave = false) {
		
		lineIndex = _lineIndex;
	
		BoxCollider caster = GetComponent<BoxCollider>();
		Vector3 sizeTemp = caster.size;
		sizeTemp.x = (GUI_Sequencer.instance.songlength+5)*GUI_Sequencer.instance.secondInPixel;
		caster.size = sizeTemp;
		
		Vector3 centerTemp = caster.center;
		centerTemp.x = sizeTemp.x*0.5f;
		caster.center = centerTemp;
		
		if(_cameraline)
		{
			
			// The anchor is switched off and on again so the new camera takes effect.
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
			
			// Plain lines alternate two grey shades by index for readability.
			if(lineIndex % 2 == 0){
				
				lineSprite.color = new Color(0.3f,0.3f,0.3f,0.5f);
			}else{
				lineSprite.color = new Color(0.5f,0.5f,0.5f,0.5f);
			}
		}

		lineSprite.width = Mathf.CeilToInt((GUI_Sequencer.instance.songlength+5)*GUI_Sequencer.instance.secondInPixel);
		
	}
	
	/// <summary>
	/// Negative start times are clamped to 0. If the level rejects the trigger, that channel's
	/// trigger is deleted and the sequencer content and timeline are rebuilt. The ID is returned
	/// either way.
	/// </summary>
	public int PlaceTrigger(int _triggerid, int _triggerChannel, float _startTime, float _duration, int _userConfiguredFrameID, int _userConfiguredConeID, int _userConfiguredShellID, int _placedObjectID, int _pipeIndex){
		
		UserConfiguredTimeTrigger tempUCS = new UserConfiguredTimeTrigger();
		tempUCS.timeTriggerID = _triggerid;
		tempUCS.triggerChannel = _triggerChannel;
		tempUCS.startTime = _startTime;
		if(tempUCS.startTime < 0){tempUCS.startTime = 0;}
		tempUCS.duration = _duration;
		tempUCS.lineIndex = lineIndex;
		tempUCS.userConfiguredFrameID = _userConfiguredFrameID;
		tempUCS.userConfiguredConeID = _userConfiguredConeID;
		tempUCS.userConfiguredShellID = _userConfiguredShellID;
		tempUCS.pipeIndex = _pipeIndex;
		tempUCS.placedObjectID = _placedObjectID;
		
		if(!Level.instance.userConfiguratedLevelref.AddTimeTrigger(tempUCS)){
			
			Level.instance.userConfiguratedLevelref.DeleteTimeTrigger(_triggerChannel);
			GUI_Sequencer.instance.AddContentUserConfCategory();
			StartCoroutine(GUI_Sequencer.instance.CreateTimeLine());
		}
		
		return tempUCS.timeTriggerID;
	}

	/// <summary>
	/// Negative start times are clamped to 0; the given camera ID is returned.
	/// </summary>
	public int PlaceCam(int _camid, string _cameraname, float _startTime, float _duration){
		
		UserConfiguredCameraSetting tempUCS = new UserConfiguredCameraSetting();
		tempUCS.cameraSettingID = _camid;
		tempUCS.name = _cameraname;
		tempUCS.startTime = _startTime;
		if(tempUCS.startTime < 0){tempUCS.startTime = 0;}
		tempUCS.duration = _duration;
		
		Level.instance.userConfiguratedLevelref.AddCameraTimeSetting(tempUCS);
		
		return tempUCS.cameraSettingID;
	}
}
