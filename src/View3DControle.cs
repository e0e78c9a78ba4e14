/*
 * Drives the 3D preview shown in a UI render texture. Presses on the widget toggle mouse orbiting,
 * and clicks are mapped into the render texture to find the 3D object hit. FollowShots parks the
 * preview camera between two reference cameras while shots are alive. Level instances are shared
 * through the LevelSpecificInstances singleton, which FollowShots waits on and
 * killLevelSpecificInstances empties.
 */
using UnityEngine;
using System.Collections;

public class View3DControle : SingletonComponent<View3DControle> {

	public MouseOrb mouseOrb;
	public LokaLabel previewButton;
	public Transform mouseOrbTarget;
	public Vector3 mouseOrbStartPos;


	private bool _clickedOn3DView;
	/// <summary>
	/// Unblocks mouseOrb while the view is pressed and blocks it on release; blockMove changes only
	/// when the value actually changes.
	/// </summary>
	public bool clickedOn3DView{
		get {return _clickedOn3DView;}
		set {
			if(value!=_clickedOn3DView){
				mouseOrb.blockMove = !value;	
			}
			_clickedOn3DView = value;
		}
	}

	public Camera view3DCam;
	public Vector2 rendertTextureSize = new Vector2(2048,2048);
	public Camera nearestCam;
	public Camera farestCam;
	public AnimationCurve animationCurve;

	void OnPress(bool pressed)
	{
		clickedOn3DView = pressed;
		ClickedOn3DIcon();
	}


	public void SetMousOrbPos(Vector3 pos){

		mouseOrbTarget.localPosition = pos;
		mouseOrbStartPos = pos;
	
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the list can be cleared right after; the
	/// particle lists are only emptied, not destroyed.
	/// </summary>
	public void killLevelSpecificInstances(){
		
		foreach(GameObject bullet in SingletonComponent<LevelSpecificInstances>.instance.levelInstances) {
			Destroy(bullet);
		}
		//delete all instances in scene
		SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Clear();
		//reset the particle emitter in scene
		SingletonComponent<LevelSpecificInstances>.instance.particleSystems.Clear();
		SingletonComponent<LevelSpecificInstances>.instance.particleSystemsEmissionRates.Clear();
		

	}

	/// <summary>
	/// Saves the camera pose and places the camera at camDistance between nearestCam (0) and
	/// farestCam (1). It re-applies that pose every frame until levelInstances is empty, then
	/// restores the saved pose, orbiting and the button label.
	/// </summary>
	public IEnumerator FollowShots(float camDistance){
		mouseOrb.enabled = false;
		Vector3 pos = view3DCam.transform.position;
		Quaternion rot = view3DCam.transform.rotation;
		view3DCam.transform.position = Vector3.Lerp(nearestCam.transform.position,farestCam.transform.position,camDistance);
		view3DCam.transform.rotation = Quaternion.Lerp(nearestCam.transform.rotation,farestCam.transform.rotation,camDistance);

		if(previewButton){
			previewButton.key ="$_CONFIGURATOR_USERCONFIGURATED_BUTTON_BACK";
			previewButton.TranslateLabel();
		}


		while(SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Count > 0){

			view3DCam.transform.position = Vector3.Lerp(nearestCam.transform.position,farestCam.transform.position,camDistance);
			view3DCam.transform.rotation = Quaternion.Lerp(nearestCam.transform.rotation,farestCam.transform.rotation,camDistance);

			// Destroyed objects compare equal to null in Unity, so entries leave from the front,
			// at most one per frame and in list order; the loop waits on the first entry.
			if(SingletonComponent<LevelSpecificInstances>.instance.levelInstances[0] == null){
				SingletonComponent<LevelSpecificInstances>.instance.levelInstances.RemoveAt(0);
			}
 			
			yield return null;
		}

		yield return null;
		SingletonComponent<LevelSpecificInstances>.instance.particleSystems.Clear();
		SingletonComponent<LevelSpecificInstances>.instance.particleSystemsEmissionRates.Clear();

		view3DCam.transform.position = pos;
		view3DCam.transform.rotation = rot;
		mouseOrb.enabled = true;
		//put back to the beginning..



		if(previewButton){
			previewButton.key ="$_FRAMECONFIGURATOR_BUTTON_PREVIEW";
			previewButton.TranslateLabel();
		}
	}



	public GameObject ClickedOn3DIconObject(){
		Vector3 stop1 = UICamera.mainCamera.WorldToScreenPoint(cachedBoxCollider.bounds.min);
		Vector3 stop2 = UICamera.mainCamera.WorldToScreenPoint(cachedBoxCollider.bounds.max);
		Vector2 percentPos;
		percentPos = new Vector2();
		// Maps the mouse into the collider's screen rectangle as 0–1 fractions, then scales those
		// to pixels: at 25% across a 2048 texture the lookup uses x = 512 in view3DCam.
		percentPos.x = Percent(stop1.x,stop2.x,Input.mousePosition.x);
		percentPos.y = Percent(stop1.y,stop2.y,Input.mousePosition.y);
		percentPos.x *= rendertTextureSize.x;
		percentPos.y *= rendertTextureSize.y;
		GameObject go = Helper.GetClickedGameObject(percentPos,view3DCam);

		if(go != null){
			GUI_Piperepresentation representation= go.GetComponent<GUI_Piperepresentation>();
			if(representation!= null){
				return go;
			}
		}
		return null;


	}

	public GUI_Piperepresentation ClickedOn3DIcon(){
		Vector3 stop1 = UICamera.mainCamera.WorldToScreenPoint(cachedBoxCollider.bounds.min);
		Vector3 stop2 = UICamera.mainCamera.WorldToScreenPoint(cachedBoxCollider.bounds.max);
		Vector2 percentPos;
		percentPos = new Vector2();
		percentPos.x = Percent(stop1.x,stop2.x,Input.mousePosition.x);
		percentPos.y = Percent(stop1.y,stop2.y,Input.mousePosition.y);
		percentPos.x *= rendertTextureSize.x;
		percentPos.y *= rendertTextureSize.y;
		GameObject go = Helper.GetClickedGameObject(percentPos,view3DCam);
		
		if(go != null){
			return go.GetComponent<GUI_Piperepresentation>();
		}
		return null;
	}

	/// <summary>
	/// Clamps value to [min, max] and normalises it: min 100, max 300 and value 250 give 0.75, a
	/// value below min gives 0, and min equal to max gives NaN.
	/// </summary>
	public float Percent(float min,float max,float value)
	{
		if (value < min)
			value = min;
		if (value > max)
			value = max;
		value -= min;
		return value / (max-min);
	}




}
