using UnityEngine;

/// <summary>
/// Holds the venue's placement areas and drives the placement camera (view of the active area) and
/// the render-texture camera (sequencer preview of a show camera).
/// </summary>
public class CameraMovement : SingletonComponent<CameraMovement> {
	
	public PlacementArea[] placementAreas;
	public Camera placementCam;
	public Camera renderTexCam;
	
	int _activePlacementArea;
	
	/// <summary>
	/// Setting it moves the placement camera to the new area's focus.
	/// </summary>
	public int activePlacementArea{
		get {return _activePlacementArea;}
		set {
			_activePlacementArea = value;
			SetPlacementCameraPos(placementAreas[value].placementFocusPos, value);
		}
	}
	
	public void EnablePlacementCam(bool enable = true){
		placementCam.gameObject.SetActive(enable);
		if(enable){
			activePlacementArea = _activePlacementArea;
		}
	}
	
	public void EnableRenderTexCam(bool enable = true){
		renderTexCam.gameObject.SetActive(enable);
	}
	
	/// <summary>
	/// Gives the render-texture camera the pose of the CamMoveSwitcher camera with that id.
	/// </summary>
	public void SetRenderTexCamToCam(int cameraID){
		Cam C = SingletonComponent<CamMoveSwitcher>.instance.GetCameByID(cameraID);
		renderTexCam.transform.position = C.transform.position;
		renderTexCam.transform.rotation = C.transform.rotation;
	}
	
	/// <summary>
	/// Shows the area's objects and points the placement camera at worldPos: turned by the area's
	/// focusX/Y/Z angles and set back by its distance.
	/// </summary>
	public void SetPlacementCameraPos(Vector3 worldPos, int placementArea){
		PlacementArea PA = placementAreas[placementArea];
		for(int i = 0; i < PA.disabledObject.Length; i++){
			PA.disabledObject[i].SetActive(false);
		}
		for(int i = 0; i < PA.enabledObject.Length; i++){
			PA.enabledObject[i].SetActive(true);
		}
		Transform camTrans = placementCam.transform;
		camTrans.rotation = Quaternion.Euler(PA.focusX, PA.focusY, PA.focusZ);
		camTrans.position = worldPos - camTrans.forward * PA.distance;
	}
}
