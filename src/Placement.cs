using UnityEngine;

/// <summary>
/// Puts saved racks into the active placement area and, while working, lets the player pick a
/// placed rack with the mouse: dragging the rack moves it inside the area, dragging the gizmo's
/// rotater turns it, and DeleteSelected removes it from the show.
/// </summary>
public class Placement : SingletonComponent<Placement> {
	
	public bool working;
	public bool inSequencer;
	public Gizmo gizmo;
	public LayerMask groundLayer;	// colliders of the venue floor that racks stand on
	public LayerMask frameLayer;	// colliders of placed racks and of the gizmo
	public float rotateSpeed = 0.5f;	// degrees per pixel of mouse movement
	
	Frame selected;
	bool mouseWasDown;
	bool moving;
	bool rotating;
	Vector3 lastMouse;
	
	/// <summary>
	/// Called by the list item on release: the rack stands at the floor point under the mouse when
	/// that point lies in the active area and the area allows the rack's type.
	/// </summary>
	public void PlaceFrame(int userConfiguredFrameID){
		Vector3 point;
		Set_Frame F = SingletonComponent<Settings>.instance.GetFrame(UserConfigured.instance.GetFrame(userConfiguredFrameID).frameID);
		if(!PointInArea(out point) || !CameraMovement.instance.placementAreas[CameraMovement.instance.activePlacementArea].allowedEffectType.Contains(F.shellType)){
			return;
		}
		Frame frame = (Object.Instantiate(F.prefab, point, Quaternion.identity) as GameObject).GetComponent<Frame>();
		frame.Init(userConfiguredFrameID);
		Select(frame);
	}
	
	/// <summary>
	/// Removes the selected rack; its time triggers and sequencer buttons go only with the last
	/// placed copy of the rack.
	/// </summary>
	public void DeleteSelected(){
		if(selected == null){return;}
		UserConfiguredLevel UCL = SingletonComponent<Level>.instance.userConfiguratedLevelref;
		int ucfID = selected.userConfiguredFrameID;
		UCL.DeleteTimeTirgger(selected);
		UCL.DeletePlacedObject(selected.placedObjectID);
		bool last = true;
		for(int i = 0; i < UCL.placedObjects.Length; i++){
			if(UCL.placedObjects[i].userConfiguredFrameID == ucfID){last = false;}
		}
		if(last){
			SingletonComponent<GUI_Sequencer>.instance.DeleteFromSelection(ucfID);
			SingletonComponent<GUI_Sequencer>.instance.DeleteFromTime(ucfID);
		}
		Destroy(selected.goSelectionMarker);
		Destroy(selected.gameObject);
		Select(null);
	}
	
	void Update(){
		if(!working || inSequencer){
			Select(null);
			return;
		}
		bool down = Input.GetMouseButton(0);
		if(down && !mouseWasDown){
			Press();
		}else if(down){
			Drag();
		}else if(mouseWasDown){
			Release();
		}
		mouseWasDown = down;
		lastMouse = Input.mousePosition;
		if(selected != null){
			gizmo.transform.position = selected.cachedTransform.position;
		}
	}
	
	/// <summary>
	/// Presses over the GUI are left to it. A press on a rack selects it and starts moving it, a
	/// press on the gizmo turns the selected rack, and a press elsewhere clears the selection.
	/// </summary>
	void Press(){
		if(UICamera.hoveredObject != null){return;}
		GameObject go = Helper.GetClickedGameObject(Input.mousePosition, frameLayer, CameraMovement.instance.placementCam);
		Frame frame = go == null ? null : Helper.FindObjectOfTypeTInParents<Frame>(go.transform);
		rotating = selected != null && go != null && Helper.FindObjectOfTypeTInParents<Gizmo>(go.transform) != null;
		if(!rotating){
			Select(frame);
		}
		moving = frame != null;
		if(moving){
			gizmo.EnableMover(true);
		}
	}
	
	/// <summary>
	/// The rack only follows the mouse inside the area; outside, it stays and the gizmo shows red.
	/// </summary>
	void Drag(){
		if(moving){
			Vector3 point;
			bool inside = PointInArea(out point);
			gizmo.Approved(inside);
			if(inside){
				selected.cachedTransform.position = point;
			}
		}else if(rotating){
			selected.cachedTransform.Rotate(0, (Input.mousePosition.x - lastMouse.x) * rotateSpeed, 0);
		}
	}
	
	void Release(){
		if(moving || rotating){
			selected.UpdateTransformInPlacedObject();
			gizmo.Approved(true);
			gizmo.EnableMover(false);
		}
		moving = false;
		rotating = false;
	}
	
	/// <summary>
	/// The gizmo shows around the selected rack with its rotater out; null hides it.
	/// </summary>
	void Select(Frame frame){
		selected = frame;
		gizmo.gameObject.SetActive(frame != null);
		if(frame != null){
			gizmo.transform.position = frame.cachedTransform.position;
			gizmo.EnableMover(false);
		}
	}
	
	/// <summary>
	/// Floor point under the mouse, and whether it lies inside the active area's box seen from
	/// above.
	/// </summary>
	bool PointInArea(out Vector3 point){
		point = Helper.GetClickedWorldPoint(Input.mousePosition, CameraMovement.instance.placementCam, groundLayer);
		Bounds B = CameraMovement.instance.placementAreas[CameraMovement.instance.activePlacementArea].placementModeArea.bounds;
		return point.x >= B.min.x && point.x <= B.max.x && point.z >= B.min.z && point.z <= B.max.z;
	}
}
