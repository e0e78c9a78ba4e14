/*
 * Builds the placement screen's scrollable table of draggable frame buttons for one effect
 * category, and dims and disables them according to what the active placement area allows. Init
 * starts a coroutine that waits for the scroll view's panel, then fills the table with the
 * starting category and shows the switch button when there is more than one area. AddContent
 * parses a category name and rebuilds the table: it destroys the old buttons, waits frames, then
 * adds one button for each frame whose duplicate ID is -1 and which matches the category.
 * tableContent holds every spawned button so the next rebuild or ClearScreen can destroy it.
 * SwitchPlace moves to the next area and CheckButtons updates the whole table for it.
 */
using UnityEngine;
using System.Collections;

public class GUI_Placement : SingletonComponent<GUI_Placement> {
	
	public GameObject FrameDragDropItemPrefab;
	public UITable framePlacementSelection;
	public UIToggle startToggle;
	public GameObject switchPlaceButton;
	
	public UIScrollView dragpanel;
	public System.Collections.Generic.List<GameObject> tableContent = new System.Collections.Generic.List<GameObject>();
	
	/// <summary>
	/// Category most recently requested through AddContent; CheckButtons tests it against the
	/// active area's allowed types.
	/// </summary>
	Set_EffectType currentMode = Set_EffectType.floor;
	
	/// <summary>
	/// Category name shown first by initCo; it must exactly match a Set_EffectType member name for
	/// Enum.Parse to accept it.
	/// </summary>
	string lastDisplayed = Set_EffectType.floor.ToString();
	
	public void Init(){
		
		// Filling the table is deferred to a coroutine because it waits for the panel, so the
		// camera switches below take effect before any button exists.
		StartCoroutine(initCo());
		
		CameraMovement.instance.EnablePlacementCam(true);
		CameraMovement.instance.EnableRenderTexCam(false);
		
		Singleton<TrackingManager>.Instance.TrackEvent("Enter Firework Placement", true);
	}
	
	IEnumerator initCo(){
	
		// Polls once per frame until the scroll view has a panel, so the ResetPosition calls that
		// follow run against an existing panel.
		while(dragpanel.panel == null){yield return null;}	
		
		
		AddContent(lastDisplayed);
		startToggle.Set(true);

		// With a single placement area there is nothing to cycle to, so the button is hidden; with
		// two or more it is shown.
		if(CameraMovement.instance.placementAreas.Length > 1){
			switchPlaceButton.SetActive(true);
		}else{
			switchPlaceButton.SetActive(false);
		}
	}
	
	public void AddContent(string _frameType){			
		// Enum.Parse throws for a string that is not a member name and is case-sensitive here, so
		// "floor" works but "Floor" does not.
		StartCoroutine(AddContentUserConfiguredCategory((Set_EffectType) System.Enum.Parse(typeof(Set_EffectType),_frameType)));	
	}
	
	IEnumerator AddContentUserConfiguredCategory(Set_EffectType _shellType){
		
		// Set before the first yield, so CheckButtons sees the new category even while the rebuild
		// is still running.
		currentMode = _shellType;
		dragpanel.ResetPosition();
		
		// Unity's Destroy takes effect at the end of the frame, so one frame is waited after
		// clearing before new buttons are added.
		if(tableContent.Count > 0){
			ClearContentTable();
			yield return null;
		}
		
		yield return null;
		
		
		int length = UserConfigured.instance.frames.Length;	
		for(int i = 0 ; i < length ; i++){		
			// Only frames whose duplicate level ID is -1 get a button; every other value is
			// skipped.
			if(UserConfigured.instance.frames[i].duplicateForUserConfiguratedLevelID != -1){continue;}
			
			Set_Frame F = SingletonComponent<Settings>.instance.GetFrame(UserConfigured.instance.frames[i].frameID);
				
			// The floor category also collects frames of type none, flameprojector and
			// flameprojectorHeight; any other category matches only its own type exactly.
			if(_shellType == Set_EffectType.floor){
				if(F.shellType == Set_EffectType.floor || F.shellType == Set_EffectType.none || F.shellType == Set_EffectType.flameprojector || F.shellType == Set_EffectType.flameprojectorHeight){
					// Checks the frame's own type against the active area's list; a disallowed
					// frame still gets a button, but it is created dimmed and unclickable.
					bool effectAllowed = CameraMovement.instance.placementAreas[CameraMovement.instance.activePlacementArea].allowedEffectType.Contains(F.shellType);
					InstantiateImageButton(UserConfigured.instance.frames[i], UserConfigured.instance.frames[i].userConfiguredFrameID, effectAllowed);
				}
			}else{
				if(F.shellType == _shellType){
					bool effectAllowed = CameraMovement.instance.placementAreas[CameraMovement.instance.activePlacementArea].allowedEffectType.Contains(F.shellType);
					InstantiateImageButton(UserConfigured.instance.frames[i], UserConfigured.instance.frames[i].userConfiguredFrameID, effectAllowed);
				}
			}
		}
		
		// Two frames pass before the second ResetPosition, giving the table time to lay out the
		// new children before it scrolls back to the start.
		yield return null;
		yield return null;
		dragpanel.ResetPosition();
	}
	
	void ClearContentTable(){
		int length = tableContent.Count;
		for(int i = 0; i < length; i++){
			// The list is cleared right after this loop, while the destroyed objects themselves go
			// at the end of the frame.
			Destroy(tableContent[i]);
		}
		tableContent.Clear();
	}

	void ButtonClickFromImageButton(string _ID){
		// The ID comes back as the string given to init when the button was made; it is converted
		// back to the user configured frame ID.
		SingletonComponent<GUI_InGameFrameInfo>.instance.SetID(System.Convert.ToInt32(_ID));
		pelsara_PanelManager.ShowScreen("InGameFrameInfo", "CenterPanel", true, false, false, false);
	}

	void InstantiateImageButton(UserConfiguredFrame _ucf, int _ID, bool active = true){
		// Adds the prefab as a child of the table; Reposition runs after every add so the layout
		// includes each new button.
		GameObject tempGO = NGUITools.AddChild(framePlacementSelection.gameObject, FrameDragDropItemPrefab);
		tempGO.name = _ucf.name;
		GUI_ImageButton tempimagebutton = tempGO.GetComponent<GUI_ImageButton>();
		// Registers this object and the name of ButtonClickFromImageButton with the ID as text, so
		// a click on the button calls that method here.
		tempimagebutton.init(_ucf, gameObject, "ButtonClickFromImageButton", _ID.ToString());
		tempGO.GetComponent<DragDropItem_Placement_SelteRia>().userConfiguredFrameId = _ID;
		
		tableContent.Add(tempGO);
		framePlacementSelection.Reposition();
		
		if(!active){
		
			// A disallowed button gets every child widget's alpha set to 0.5 and its root collider
			// disabled, so input no longer reaches it.
			UIWidget[] widgets = tempGO.GetComponentsInChildren<UIWidget>();
			
			for(int i = 0; i < widgets.Length; i++){
				
				Color colorTemp = widgets[i].color;
				colorTemp.a = 0.5f;
				widgets[i].color = colorTemp;
				
			}
			
			tempGO.collider.enabled = false;
			
		}

	}
	
	void CheckButtons(){
	
		// Works on every widget and collider under the table at once, using the current category
		// rather than each frame's type: if the category is not allowed, all are set to alpha 0.5
		// and disabled; otherwise all are set to alpha 1 and enabled, including buttons that were
		// dimmed one by one when they were created.
		if(!CameraMovement.instance.placementAreas[CameraMovement.instance.activePlacementArea].allowedEffectType.Contains(currentMode)){
			
			UIWidget[] widgets = framePlacementSelection.GetComponentsInChildren<UIWidget>();
			
			for(int i = 0; i < widgets.Length; i++){
				
				Color colorTemp = widgets[i].color;
				colorTemp.a = 0.5f;
				widgets[i].color = colorTemp;
				
			}
			
			Collider[] colliders = framePlacementSelection.GetComponentsInChildren<Collider>();
			
			for(int i = 0; i < colliders.Length; i++){
				
				colliders[i].collider.enabled = false;
				
			}
			
		}else{
			
			UIWidget[] widgets = framePlacementSelection.GetComponentsInChildren<UIWidget>();
			
			for(int i = 0; i < widgets.Length; i++){
				
				Color colorTemp = widgets[i].color;
				colorTemp.a = 1f;
				widgets[i].color = colorTemp;
				
			}
			
			Collider[] colliders = framePlacementSelection.GetComponentsInChildren<Collider>();
			
			for(int i = 0; i < colliders.Length; i++){
				colliders[i].collider.enabled = true;
			}
			
		}
		
	
	}

	void ToMenu (){
		GUI_Loading.instance.LoadMain();
	}
	
	/// <summary>
	/// Only destroys the buttons; currentMode and the active area stay as they were.
	/// </summary>
	public void ClearScreen(){
		
		ClearContentTable();

	}	
	
	public void SwitchPlace(){

		// Wraps to the first area after the last one; e.g. with 3 areas, index 2 becomes 0, while
		// 0 and 1 simply increase by one.
		int AP = CameraMovement.instance.activePlacementArea;

		if(AP+1 >= CameraMovement.instance.placementAreas.Length){
			CameraMovement.instance.activePlacementArea = 0;
		}else{
			CameraMovement.instance.activePlacementArea ++;
		}
		
		// The table is not rebuilt for the new area; only the dimming of the existing buttons is
		// updated.
		CheckButtons();

	}
	
}
