using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
///  This class is the main class of the GUI for the Configurator of frames
/// </summary>
public class GUI_FrameConfiguration : MonoBehaviour
{
	/// <summary>
	/// The DragDropItem prefab.
	/// </summary>
	public GameObject dragDropItemPrefab;
	/// <summary>
	/// The DropSection prefab.
	/// </summary>
	public GameObject DropSectionPrefab;
	/// <summary>
	/// The selectionTable.
	/// </summary>
	public UITable selectionTable;
	/// <summary>
	/// The selectionGrid.
	/// </summary>
	public UIGrid selectionGrid;
	/// <summary>
	/// all the table objects which displays the frame.
	/// </summary>
	public UITable framePipeDropTable;
	/// <summary>
	/// all the grid objects which displays the frame.
	/// </summary>
	public UIGrid framePipeDropGrid;
	/// <summary>
	/// The scrollroot.
	/// </summary>
	public GameObject scrollroot;
	/// <summary>
	/// The settings frame name input.
	/// </summary>
	public UIInput settingsFrameNameInput;
	/// <summary>
	/// The settings trigger channel display (0-15).
	/// </summary>
	public UILabel settingsTriggerChannelDisplay;
	/// <summary>
	/// The settings trigger method popup list.
	/// </summary>
	public UIPopupList settingsTriggerMethodPopupList;
	/// <summary>
	/// The frame I.
	/// </summary>
	private int frameID;
	/// <summary>
	/// The current frame prefab is saved here.
	/// </summary>
	private Set_Frame setFrame;
	/// <summary>
	/// The user configured frame I.
	/// </summary>
	private int userConfiguredFrameID;
	/// <summary>
	/// The user configured frame.
	/// </summary>
	private UserConfiguredFrame userConfiguredFrame;
	/// <summary>
	/// The frame display.
	/// </summary>
	public GameObject frameDisplay;
	/// <summary>
	/// The fireprojector color table.
	/// </summary>
	public UITable fireprojectorColorTable;
	/// <summary>
	/// The fireprojector color drop place.
	/// </summary>
	public GameObject fireprojectorColorDropPlace;
	/// <summary>
	/// The background lines.
	/// </summary>
	public GameObject[] BackgroundLines;
	/// <summary>
	/// The back ground col angular.
	/// </summary>
	public GameObject BackGroundColAngular;
	/// <summary>
	/// The scrollbar back X.
	/// </summary>
	public UISprite scrollbarBackX;
	/// <summary>
	/// The scrollbar back Y.
	/// </summary>
	public UISprite scrollbarBackY;
	/// <summary>
	/// The selection drag parent.
	/// </summary>
	public DragParentRoot selectionDragParent;
	/// <summary>
	/// The frame display drag parent.
	/// </summary>
	public DragParentRoot frameDisplayDragParent;
	/// <summary>
	/// The selection drag panel.
	/// </summary>
	public UIScrollView selectionDragPanel;
	/// <summary>
	/// The frame drag panel.
	/// </summary>
	public UIScrollView frameDragPanel;
	/// <summary>
	/// The instances of the selection table.
	/// </summary>
	private List<GameObject> instancesSelectionTable = new List<GameObject>();
	/// <summary>
	/// The instances of the frame pipe table.
	/// </summary>
	private List<GameObject> instancesFramePipeTable = new List<GameObject>();
	/// <summary>
	/// The instances of the color table.
	/// </summary>
	private List<GameObject> instancesColorTable = new List<GameObject>();
	/// <summary>
	/// The zuendmethode description label.
	/// </summary>
	public UILabel zuendMethodeDescriptionLabel;
	/// <summary>
	/// The zuendmethode prefab.
	/// </summary>
	public GameObject zuendmethodePrefab;
	/// <summary>
	/// The zuenmethode instances.
	/// </summary>
	public List<GameObject> zuenmethodeInstances = new List<GameObject>();
	/// <summary>
	/// The zeun methode grid.
	/// </summary>
	public UIGrid zeunMethodeGrid;
	/// <summary>
	/// The last selected I d.
	/// </summary>
	private int lastselectedID;
	/// <summary>
	/// The fuze line prefab.
	/// </summary>
	public GameObject fuzeLinePrefab;
	/// <summary>
	/// The billboard icon3 d.
	/// </summary>
	public GameObject billboardIcon3D;
	/// <summary>
	/// The create3d frame position.
	/// </summary>
	public Transform create3dFramePos;
	/// <summary>
	/// The frame instance.
	/// </summary>
	public GameObject frameInstance;
	/// <summary>
	/// The fuze line instance.
	/// </summary>
	public GameObject fuzeLineInstance;
	/// <summary>
	/// The fuze line ignite prefab.
	/// </summary>
	public GameObject fuzeLineIgnitePrefab;
	/// <summary>
	/// The fuze line ignite instance.
	/// </summary>
	private GameObject fuzeLineIgniteInstance;
	/// <summary>
	/// The background instances.
	/// </summary>
	public List<GameObject> BackGroundInstances = new List<GameObject>();
	/// <summary>
	/// The centered.
	/// </summary>
	private bool centered;
	/// <summary>
	/// The max distance.
	/// </summary>
	public float previewMaxDistance = 210;
	/// <summary>
	/// The min distance.
	/// </summary>
	public float previewMinDistance = 4;
	/// <summary>
	/// The speed.
	/// </summary>
	private float speed = 1f;
	/// <summary>
	/// The preview in progress.
	/// </summary>
	private bool previewInProgress = false;
	/// <summary>
	/// The time.
	/// </summary>
	private float time = 0f;
	/// <summary>
	/// The current pipe.
	/// </summary>
	private int currentPipe = 0;
	/// <summary>
	/// The lights.
	/// </summary>
	public GameObject[] lights;
	/// <summary>
	/// The buttons which opens the menu.
	/// </summary>
	public GameObject buttonFuzeSelectionButton;
	/// <summary>
	/// The configurator GUI.
	/// </summary>
	public GUI_Configurator guiConfig;
	/// <summary>
	/// The background color.
	/// </summary>
	public Color[] backgroundColor = new Color[] {Color.gray, Color.blue};
	
	/// <summary>
	/// The render tex cam.
	/// </summary>
	public Camera renderTexCam;
	
	/// <summary>
	/// The title label.
	/// </summary>
	public UILabel titleLabel;

	/// <summary>
	/// Advances the running preview.
	/// </summary>
	private void Update ()
	{
		// Steps the sequential preview: one pipe is ignited every `speed` seconds of accumulated
		// frame time, so a fuze speed of 1 fires a four-pipe frame at roughly 0, 1, 2 and 3
		// seconds. Preview() fires the first pipe itself, so this loop starts at pipe 1.
		if (previewInProgress) {
			
			// The comparison is >=, and the elapsed time is reset to 0, not reduced by `speed`, so
			// any overshoot is dropped and spacing drifts slightly later than `speed` on uneven
			// frame rates.
			if (time >= speed) {
				time = 0;
				Frame f = frameInstance.GetComponent<Frame>();
				// The fired flag is cleared before InFlame so a pipe already fired in an earlier
				// preview is lit again.
				f.pipes[currentPipe].fired = false;
				f.pipes[currentPipe].InFlame();
				currentPipe ++;
				// After the last pipe the counters return to their idle values, so the next
				// preview starts from pipe 0 again.
				if (currentPipe >= f.pipes.Length) {
					currentPipe = 0;
					time = 0;
					previewInProgress = false;
				}
			}
			else {
				time += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Cancels the preview.
	/// </summary>
	private void CancelPreview() {
		
		// Resets the same three fields that Update and Preview use, so a preview cut short can be
		// restarted cleanly from the first pipe.
		currentPipe = 0;
		time = 0;
		previewInProgress = false;
		// Guarded because the 3D view singleton may not exist when the preview is cancelled.
		if (View3DControle.instance) View3DControle.instance.killLevelSpecificInstances();
	}
	
	/// <summary>
	/// Preview this instance.
	/// </summary>
	private void Preview() {
		
		// Preview acts as a toggle: with no level-specific instances alive it starts a run,
		// otherwise it cancels the running one.
		if (frameInstance) {

			Frame f = frameInstance.GetComponent<Frame>();

			if (LevelSpecificInstances.instance.levelInstances.Count == 0) 
			{
				// The fuze chosen in the ignition dialog decides the timing, and a speed of 0
				// means every pipe fires at once.
				speed = Settings.instance.GetFuze(lastselectedID).speed;
				// Re-initialised with the preview flag set, so the pipes reflect the tubes as
				// currently configured.
				f.Init(userConfiguredFrameID, -1, true);
				
				// Finds the tallest effect among all pipes so the camera can frame it. Empty pipes
				// count as the minimum distance, and the scan stops early once the maximum is
				// reached, because anything higher is clamped anyway.
				float highest = 0;
				foreach (Pipe p in f.pipes) {

					if (p.userConfiguredShellID != -1) {
						float h = Settings.instance.GetShell(UserConfigured.instance.GetShell(p.userConfiguredShellID).shellID).deflagrationHeight;
						if (h > highest) highest = h;
						if (highest >= previewMaxDistance) break;
					}
					else if (p.userConfiguredConeID != -1) {
						float h = Settings.instance.GetCone(UserConfigured.instance.GetCone(p.userConfiguredConeID).coneID).height;
						if (h > highest) highest = h;
						if (highest >= previewMaxDistance) break;
					}
					else {
						if (previewMinDistance > highest) highest = previewMinDistance;
						if (highest >= previewMaxDistance) break;
					}
				}
				// Turns the height into a 0..1 ratio for FollowShots. With min 4 and max 210, a
				// shell bursting at 107 gives (107-4)/206 = 0.5, and heights outside the range
				// clamp to 0 or 1.
				highest = Mathf.InverseLerp(previewMinDistance, previewMaxDistance, highest);
				
				// Speed 0 is the simultaneous fuze: all pipes are lit in the same frame, and
				// Update never runs because previewInProgress stays false.
				if (speed == 0) {
					for (int i = 0; i < f.pipes.Length; i++) {
						f.pipes[i].fired = false;
						f.pipes[i].InFlame();
					}
					
				}
				else {
					currentPipe = 0;
					time = 0;
					previewInProgress = true;
					
					// The first pipe is fired immediately rather than after one `speed` interval;
					// Update continues from pipe 1.
					f.pipes[currentPipe].fired = false;
					f.pipes[currentPipe].InFlame();
					currentPipe ++;
					
					// A single-pipe frame is already finished here, so the preview flag is dropped
					// at once.
					if (currentPipe >= f.pipes.Length) {
						currentPipe = 0;
						time = 0;
						previewInProgress = false;
					}
				}
				
				// Runs on the 3D view's object, so the camera follow keeps going independently of
				// this component's coroutines.
				View3DControle.instance.StartCoroutine(View3DControle.instance.FollowShots(highest));
			}
			else {
				CancelPreview();
			}
		}
	}

	/// <summary>
	/// The (must)public initializer.
	/// </summary>
	public void Init ()
	{
		SetLights(true);
		// The placeholder name is set first; edit mode later overwrites it with the stored name
		// through UpdateSettingsDisplay(true).
		settingsFrameNameInput.value = "Name";
		renderTexCam.enabled = true;
		
		Singleton<TrackingManager>.Instance.TrackEvent("Enter Configurate Individual Firework", true);

		// The setup itself is deferred to a coroutine so the first part runs one frame later.
		StartCoroutine(initCo());
	}

	/// <summary>
	/// The (must)public DeInitializer.
	/// </summary>
	public void DeInit() {
		// A running preview ends with the screen, as its frame instance goes below.
		CancelPreview();
		SetLights(false);
		if (frameInstance != null) Destroy(frameInstance);
		if (fuzeLineInstance != null) Destroy(fuzeLineInstance);
	}

	/// <summary>
	/// Sets the lights.
	/// </summary>
	/// <param name="status">If set to <c>true</c> status.</param>
	private void SetLights(bool status) {
		for (int i = 0; i < lights.Length; i++) {
			lights[i].SetActive(status);
		}
	}
	
	/// <summary>
	/// Coroutine init.
	/// </summary>
	private IEnumerator initCo ()
	{
		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;
		
		Debug.Log( "init GUI_FrameConfiguration" );
		
		// In empty-frames mode the selected ID is a template frame ID and a new user frame is
		// created. Otherwise the selected ID is an existing user-configured frame, which is
		// edited.
		if ( SingletonComponent<GUI_Configurator>.instance.displaymode == GUI_Configurator.Displaymode.emptyframes ) {
			Debug.Log("new frame");

			//new Frame
			frameID = SingletonComponent<GUI_Configurator>.instance.lastSelectedID;
			// Reset before the add so the field never holds the previous frame's ID while the new
			// frame is registered.
			userConfiguredFrameID = -1;
			userConfiguredFrame = new UserConfiguredFrame();
			userConfiguredFrame.Init(frameID);
			lastselectedID = userConfiguredFrame.fuzeIDOverride;
			
			// The ID comes from the registry, and every pipe representation created below is bound
			// to it.
			userConfiguredFrameID = UserConfigured.instance.AddUserConfiguredFrame(userConfiguredFrame);
			
			setFrame = Settings.instance.GetFrame(frameID);
			
			LokaLabel loc = titleLabel.GetComponent<LokaLabel>();
			if (loc) {
				// passt titleLabel nur wenn in der selben Unity Seite
				loc.TranslateLabel();
			}
		}
		else {
			//edit frame
			userConfiguredFrameID = SingletonComponent<GUI_Configurator>.instance.lastSelectedID;
			userConfiguredFrame = UserConfigured.instance.GetFrame(SingletonComponent<GUI_Configurator>.instance.lastSelectedID);
			
			// For an existing frame, its saved fuze becomes the working selection, so the fuze
			// line and ignition dialog start from it.
			lastselectedID = userConfiguredFrame.fuzeIDOverride;
			frameID = userConfiguredFrame.frameID;
			setFrame = Settings.instance.GetFrame(frameID);

			LokaLabel loc = titleLabel.GetComponent<LokaLabel>();
			if (loc) {
				// passt titleLabel nur wenn in der selben Unity Seite
				loc.TranslateLabel();
				// The translated title is suffixed with the frame's name, for example "Title:
				// MyRack". This only happens when a LokaLabel is present.
				titleLabel.text = titleLabel.text + ": " + userConfiguredFrame.name;
			}
			
			UpdateSettingsDisplay(true);
		}

		// Frames with a forced fuze type override both the saved fuze and the working selection.
		// The selection button is hidden further down for these frames.
		if (setFrame.forceFuzeType) userConfiguredFrame.fuzeIDOverride = lastselectedID = setFrame.forcedFuzeType;
		
		// Floor, standard and flame projector frames are filled with cones; every other frame type
		// is filled with shells.
		if (setFrame.shellType == Set_EffectType.floor || setFrame.shellType == Set_EffectType.standard || setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight) {
			StartCoroutine(CreateConeSelectionTable(setFrame.shellType));
		}
		else {
			StartCoroutine(CreateShellSelectionTable());
		}
		
		
		// Only flame projector frames show the colour drop place and the colour palette. Index -1
		// binds the drop place to the frame as a whole rather than to a single pipe.
		if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight) {
			if (fireprojectorColorDropPlace) fireprojectorColorDropPlace.SetActive(true);
			if (fireprojectorColorDropPlace) fireprojectorColorDropPlace.GetComponent<GUI_Piperepresentation>().Init(userConfiguredFrameID, -1, false);
			if (fireprojectorColorTable) fireprojectorColorTable.gameObject.SetActive(true);
			if (fireprojectorColorTable) StartCoroutine(CreateColorTable());
		}
		else {
			if (fireprojectorColorDropPlace) fireprojectorColorDropPlace.SetActive(false);
			if (fireprojectorColorTable) fireprojectorColorTable.gameObject.SetActive(false);
		}
		
		// Any previous 3D rack and fuze line are removed before new ones are built, so reopening
		// the screen never stacks instances.
		if (frameInstance != null) Destroy(frameInstance);
		if (fuzeLineInstance != null) Destroy(fuzeLineInstance);
		frameInstance = Instantiate(setFrame.prefab, create3dFramePos.position, Quaternion.identity) as GameObject;
		frameInstance.transform.parent = create3dFramePos;
		// The root collider is switched off so it does not catch input meant for the billboard
		// icons on the rack.
		frameInstance.collider.enabled = false;
		
		Frame f = frameInstance.GetComponent<Frame>();
		f.Init(userConfiguredFrameID, -1, true);
		
		//center orb
		MeshFilter mf = frameInstance.GetComponentInChildren<MeshFilter>();
		// A convex mesh collider is added only to measure bounds. Its half-height is the default
		// for the orb position and the fuze line height unless the frame defines its own values.
		MeshCollider mc = mf.gameObject.AddComponent<MeshCollider>();
		mc.convex = true;
		float extendy = mc.bounds.extents.y;
		if (setFrame.orbHeight != 0) extendy = setFrame.orbHeight;
		// The orb height is scaled by 100 before it is passed to the 3D view.
		View3DControle.instance.SetMousOrbPos(Vector3.up * extendy * 100);
		
		//create fuzeLineInstance
		extendy = mc.bounds.extents.y;
		if (setFrame.frameHeight != 0) extendy = setFrame.frameHeight;
		fuzeLineInstance = NGUITools.AddChild(create3dFramePos.gameObject, fuzeLinePrefab);
		LineRenderer lr = fuzeLineInstance.GetComponent<LineRenderer>();
		// One more vertex than pipes: vertex 0 is the ignition point before the first pipe, and
		// pipe i sits at vertex i + 1.
		lr.SetVertexCount(setFrame.pipeCount + 1);
		
		Vector3 one = Vector3.zero;
		Vector3 two = Vector3.zero;
		// With one pipe there is no second point to take a direction from, so a point 0.5 units to
		// the right stands in for it.
		bool onlyOne = setFrame.pipeCount == 1;
		
		for (int i = 0; i < setFrame.pipeCount; i++) {
			GameObject go = NGUITools.AddChild(frameInstance, billboardIcon3D);
			
			Vector3 altUpV = f.pipes[i].cachedTransform.up;
			if (f.pipes[i].altUpVector != Vector3.zero) {
				altUpV = f.pipes[i].altUpVector;
			}

			// Each icon sits above its pipe along the pipe's up vector, or the alternative up
			// vector when one is set, at twice the half-height plus 0.05.
			go.transform.localPosition = f.pipes[i].cachedTransform.localPosition + altUpV * extendy * 2 + altUpV * 0.05f;
			// Shrinks the icon so NGUI-sized widgets fit the rack's world scale.
			go.transform.localScale *= .00008f;
			GUI_Piperepresentation GUIP = go.GetComponent<GUI_Piperepresentation>();
			GUIP.Init(userConfiguredFrame.userConfiguredFrameID, i, false);

			// a) lineRendering im Editor
			lr.SetPosition(i + 1, go.transform.position - f.pipes[i].cachedTransform.up * 0.05f); //first needs to be second (i+1)

			// The first two pipe points give the direction of the lead-in segment before pipe 0.
			if (i == 0) {
				one = go.transform.position - f.pipes[i].cachedTransform.up * 0.05f;
			}
			if (i == 1) {
				two = go.transform.position - f.pipes[i].cachedTransform.up * 0.05f;
			}
			if (onlyOne) {
				two = go.transform.position + new Vector3(0.5f, 0, 0) - f.pipes[0].cachedTransform.up * 0.05f;
			}

			// An already filled pipe gets a draggable item showing its cone or shell, so it can be
			// dragged off again. The cone and shell branches follow the same split as the
			// selection table, except that floor frames read shell IDs here.
			if (setFrame.shellType == Set_EffectType.standard || setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight) {
				if (userConfiguredFrame.populatedPipeUserConfiguredConeID[i] != -1) {
					GameObject tmp = NGUITools.AddChild(go, dragDropItemPrefab);
					tmp.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
                    tmp.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					tmp.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
					tmp.GetComponent<GUI_DragDropItem>().Init("DefinePipe", UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i]).coneID.ToString(), Settings.instance.GetCone(UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i]).coneID).guiAtlasSpriteName, DragDropItemTye.none);
					tmp.GetComponent<GUI_ImageButton>().init(Settings.instance.GetCone(UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i] ).coneID), null, string.Empty, string.Empty);
					tmp.GetComponent<GUI_DragDropItem>().guipiperepresentation = GUIP;
					// Brings the item back up to a visible size on the 0.00008-scaled icon.
					tmp.transform.localScale *= 10f;
					GUIP.DefinePipe(userConfiguredFrame.populatedPipeUserConfiguredConeID[i].ToString(), true);
				}
			}
			else {
				if (userConfiguredFrame.populatedPipeUserConfiguredShellID[i] != -1) {
					GameObject tmp = NGUITools.AddChild(go, dragDropItemPrefab);
					tmp.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
					tmp.GetComponent<GUI_DragDropItem>().Init("DefinePipe", UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID.ToString(), Settings.instance.GetShell(UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID).guiAtlasSpriteName, DragDropItemTye.none);
					tmp.GetComponent<GUI_ImageButton>().init(Settings.instance.GetShell(UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID), null, string.Empty, string.Empty);
					tmp.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					tmp.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
					tmp.GetComponent<GUI_DragDropItem>().guipiperepresentation = GUIP;
					tmp.transform.localScale *= 10f;
					GUIP.DefinePipe(userConfiguredFrame.populatedPipeUserConfiguredShellID[i].ToString(), true);
				}
			}
		}
		
		// Extends the line backwards by the distance between the first two pipes: with pipes at x
		// = 1 and x = 2, the ignition point is at x = 0.
		lr.SetPosition(0, one + (one - two)); // second needs to be first -> line for preview
		
		centered = false;
		// The ignite marker is reused when it exists. It is never destroyed in DeInit, so it
		// survives between sessions.
		if (fuzeLineIgniteInstance == null){
			fuzeLineIgniteInstance = Instantiate(fuzeLineIgnitePrefab, one + (one - two), Quaternion.identity) as GameObject;
		}
		else {
			fuzeLineIgniteInstance.transform.position = one + (one - two);
			fuzeLineIgniteInstance.transform.rotation = Quaternion.identity;
		}
		
		if (setFrame.forceFuzeType) buttonFuzeSelectionButton.SetActive(false);
		else buttonFuzeSelectionButton.SetActive(true);

		// Needs fuzeLineInstance, fuzeLineIgniteInstance and lastselectedID, so it must run after
		// they are set above.
		SetFuzeLineGfx();
		
		//zeitgebundene Initialisierung dahinter
		yield return 0;
		selectionGrid.Reposition();
		selectionDragPanel.ResetPosition();
		framePipeDropGrid.Reposition();
		frameDragPanel.ResetPosition();
	}

	public void UpdateSettingsDisplay()
	{
		UpdateSettingsDisplay(false);
	}
	
    /// <summary>
    /// Updates the settings display.
    /// </summary>
    /// <param name="first">If set to <c>true</c> first.</param>
    public void UpdateSettingsDisplay(bool first) {
        // With first true, the name and fuze come from the stored frame. Otherwise the fuze comes
        // from the value chosen in the popup list.
        Set_Fuze tmpfuze;
        if (first) {
            settingsFrameNameInput.value = userConfiguredFrame.name;
            tmpfuze = Settings.instance.GetFuze(userConfiguredFrame.fuzeIDOverride);
        }
        else {
            tmpfuze = Settings.instance.GetFuze(settingsTriggerMethodPopupList.value);
        }

		// An unknown fuze leaves the frame untouched, so neither the override nor the trigger
		// channel changes.
		if (tmpfuze == null) {
			return;
		}
        userConfiguredFrame.fuzeIDOverride = tmpfuze.fuzeID;
        userConfiguredFrame.SetTriggerChannel();
    }
	
	/// <summary>
	/// Creates the shell selection table.
	/// </summary>
	private IEnumerator CreateShellSelectionTable () {
		// Old entries are destroyed first; Destroy takes effect at the end of the frame, and the
		// yield lets that happen before new items are added.
		ClearSelectionTable();
		
		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;
		

		Set_Frame frame = Settings.instance.GetFrame( frameID );
		
		int elements = Settings.instance.shells.Length;
		
		for (int i = 0; i < elements; i++) {
			
			bool okay = false;
			// Floor frames accept floor, flame projector and standard items. Every other frame
			// accepts only items of its own effect type.
			if (frame.shellType == Set_EffectType.floor) {
				if (Settings.instance.shells[i].shellType == Set_EffectType.floor || Settings.instance.shells[i].shellType == Set_EffectType.flameprojector || Settings.instance.shells[i].shellType == Set_EffectType.flameprojectorHeight || Settings.instance.shells[i].shellType == Set_EffectType.standard) okay = true;
			}
			else {
				if (Settings.instance.shells[i].shellType == frame.shellType) okay = true;
			}
			
			if(okay) {
				GameObject go = NGUITools.AddChild(selectionGrid.gameObject, dragDropItemPrefab);
				// The index is put in front of the name so the grid keeps the order of the
				// settings list.
				go.name = i + go.name;
				GUI_DragDropItem GDDI = go.GetComponent<GUI_DragDropItem>();
				go.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.pipe;
				GDDI.Init("DefinePipe", Settings.instance.shells[i].shellID.ToString(), Settings.instance.shells[i].guiAtlasSpriteName, DragDropItemTye.pipe);
				go.GetComponent<GUI_ImageButton>().init(Settings.instance.shells[i], null, string.Empty, string.Empty);
				instancesSelectionTable.Add(go);
			}
		}


		//zeitgebundene Initialisierung dahinter
		yield return 0;
		selectionGrid.Reposition();
		yield return 0;
	}

	/// <summary>
	/// Creates the cone selection table.
	/// </summary>
	private IEnumerator CreateConeSelectionTable(Set_EffectType _effectType) {
		ClearSelectionTable();

		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;
		
		int elements = Settings.instance.cones.Length;
		
		for (int i = 0; i < elements; i++) {
			
			bool okay = false;
			if (_effectType == Set_EffectType.floor) {
				if (Settings.instance.cones[i].shellType == Set_EffectType.floor || Settings.instance.cones[i].shellType == Set_EffectType.flameprojector || Settings.instance.cones[i].shellType == Set_EffectType.flameprojectorHeight || Settings.instance.cones[i].shellType == Set_EffectType.standard) okay = true;
			}
			else {
				if (Settings.instance.cones[i].shellType == _effectType) okay = true;
			}
			
			if(okay) {
				GameObject go = NGUITools.AddChild(selectionGrid.gameObject, dragDropItemPrefab);
				go.name = i + go.name;
				GUI_DragDropItem GDDI = go.GetComponent<GUI_DragDropItem>();
				go.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.pipe;
				
				GDDI.Init("DefinePipe", Settings.instance.cones[i].coneID.ToString(), Settings.instance.cones[i].guiAtlasSpriteName, DragDropItemTye.pipe);
				go.GetComponent<GUI_ImageButton>().init(Settings.instance.cones[i], null, string.Empty, string.Empty);
				
				instancesSelectionTable.Add(go);
			}
		}

		//zeitgebundene Initialisierung dahinter
		yield return 0;
		selectionGrid.Reposition();
		
		yield return 0;
		selectionDragPanel.ResetPosition();
	}

	/// <summary>
	/// Creates the color table.
	/// </summary>
	private IEnumerator CreateColorTable() {
		
		// The palette is rebuilt from scratch and always lists every colour, with no filter.
		ClearColorTable();
		
		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;

		int elements = Settings.instance.colors.Length;
		
		for (int i = 0; i < elements; i++) {

			GameObject go = NGUITools.AddChild(fireprojectorColorTable.gameObject, dragDropItemPrefab);
			go.name = i + go.name;
			GUI_DragDropItem GDDI = go.GetComponent<GUI_DragDropItem>();
			go.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.color;
			GDDI.Init("DefineColor", Settings.instance.colors[i].colorID.ToString(), "Back", DragDropItemTye.color, Settings.instance.colors[i].color);
			instancesColorTable.Add(go);
		}
		fireprojectorColorTable.Reposition();
	}

	/// <summary>
	/// Clears the color table.
	/// </summary>
	private void ClearColorTable() {
		// These clear methods destroy each entry and then empty the list, so the list never holds
		// destroyed objects.
		if (instancesColorTable.Count == 0) return;
		int elements = instancesColorTable.Count;
		
		for (int i = 0; i < elements; i++) {
			Destroy(instancesColorTable[i]);
		}
		instancesColorTable.Clear();
	}
	
	/// <summary>
	/// Clears the selection table.
	/// </summary>
	private void ClearSelectionTable() {
		if (instancesSelectionTable.Count == 0) return;
		int elements = instancesSelectionTable.Count;
		
		for (int i = 0; i < elements; i++) {
			Destroy(instancesSelectionTable[i]);
		}
		instancesSelectionTable.Clear();
	}
	
	/// <summary>
	/// Clears the frame pipe table.
	/// </summary>
	private void ClearFramePipeTable() {
		if (instancesFramePipeTable.Count == 0) return;
		int elements = instancesFramePipeTable.Count;
		for (int i = 0; i < elements; i++) {
			Destroy(instancesFramePipeTable[i]);
		}
		instancesFramePipeTable.Clear();
	}
	 
	/// <summary>
	/// Creates the frame pipe table.
	/// </summary>
	private IEnumerator CreateFramePipeTable ()
	{
		// warten bis der frameDragPanel instanziiert ist.
		while (frameDragPanel == null) {
			yield return null;
		}
		
		ClearFramePipeTable();
		
		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;
		
		
		Set_Frame frame = Settings.instance.GetFrame( frameID );	
		
		// The grid wraps after pipeArrangement.x cells, so the drop sections reproduce the rack's
		// column count.
		framePipeDropGrid.maxPerLine = (int)frame.pipeArrangement.x;
		
		int elements = frame.pipeCount;
		
		for (int i = 0; i < elements; i ++) {
					
			GameObject go = NGUITools.AddChild(framePipeDropGrid.gameObject, DropSectionPrefab);

			// Indices are zero-padded to three digits, for example 7 becomes "007" and 42 becomes
			// "042", so names sort in pipe order up to 999 pipes.
			if (i < 10) {
				go.name = "00"+i + "_" + go.name;
			}
			else if (i >= 10 && i < 100) {
				go.name = "0"+i + "_" + go.name;
			}
			else {
				go.name = i +"_"+ go.name;
			}


			GUI_Piperepresentation GUIP = go.GetComponent<GUI_Piperepresentation>();
			
			// Columns inside the angular margins on the left and right are set up as angular
			// pipes. With 8 columns, 1 left and 2 right, columns 0, 6 and 7 are angular.
			if (i % (int)frame.pipeArrangement.x >= frame.angularPipesLeft && i % (int)frame.pipeArrangement.x < (int)frame.pipeArrangement.x - frame.angularPipesRight) {
				GUIP.Init(userConfiguredFrameID, i, false);
			}
			else {
				GUIP.Init(userConfiguredFrameID, i, true);
			}

			instancesFramePipeTable.Add(go);
 
			if (frame.shellType == Set_EffectType.standard || frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
				if (userConfiguredFrame.populatedPipeUserConfiguredConeID[i] != -1) {
					// Drag from dropped cone
					GameObject tmp = NGUITools.AddChild(go, dragDropItemPrefab);
					tmp.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
                    tmp.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					tmp.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
					tmp.GetComponent<GUI_DragDropItem>().Init("DefinePipe", UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i]).coneID.ToString(), Settings.instance.GetCone(UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i]).coneID).guiAtlasSpriteName, DragDropItemTye.none);
					tmp.GetComponent<GUI_ImageButton>().init(Settings.instance.GetCone(UserConfigured.instance.GetCone(userConfiguredFrame.populatedPipeUserConfiguredConeID[i] ).coneID), null, string.Empty, string.Empty);
					tmp.GetComponent<GUI_DragDropItem>().guipiperepresentation = GUIP;
					GUIP.DefinePipe(userConfiguredFrame.populatedPipeUserConfiguredConeID[i].ToString(), true);

				}
			}
			else {
				if (userConfiguredFrame.populatedPipeUserConfiguredShellID[i] != -1) {

					// Drag from dropped shell
					GameObject tmp = NGUITools.AddChild(go, dragDropItemPrefab);
					tmp.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
					tmp.GetComponent<GUI_DragDropItem>().Init("DefinePipe", UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID.ToString(), Settings.instance.GetShell(UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID).guiAtlasSpriteName, DragDropItemTye.none);
					tmp.GetComponent<GUI_ImageButton>().init(Settings.instance.GetShell(UserConfigured.instance.GetShell(userConfiguredFrame.populatedPipeUserConfiguredShellID[i]).shellID), null, string.Empty, string.Empty);
					tmp.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					tmp.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
					tmp.GetComponent<GUI_DragDropItem>().guipiperepresentation = GUIP;
					GUIP.DefinePipe(userConfiguredFrame.populatedPipeUserConfiguredShellID[i].ToString(), true);
				}
			}

		}
		
		
		//zeitgebundene Initialisierung dahinter
		yield return 0;
		framePipeDropGrid.Reposition();
		yield return 0;

		// The background is laid out from the final grid positions, so it must come after
		// Reposition.
		CreateBackGround();
		
		yield return 0;
		
	}
	
	/// <summary>
	/// Shows the save screen.
	/// </summary>
	public void ShowSaveScreen() {
		settingsFrameNameInput.Select();
		// Selecting the input first puts keyboard focus into the name field when the save panel
		// opens.
		pelsara_PanelManager.TogglePanel("FrameConfigurator", "SaveScreen", true, true, true);
	}
	
	/// <summary>
	/// Cancels the save.
	/// </summary>
	public void CancelSave() {
		pelsara_PanelManager.TogglePanel("FrameConfigurator", "SaveScreen", false, true, false);
		settingsFrameNameInput.DeSelect();
	}
	
	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save() {
		
		// An empty name keeps the save screen open and saves nothing.
		if (settingsFrameNameInput.value == string.Empty || string.IsNullOrEmpty(settingsFrameNameInput.value)) {
			Debug.Log("nix name");
			pelsara_PanelManager.instance.TogglePanelToStateInst("FrameConfigurator", "SaveScreen", true, true, false, true);
			settingsFrameNameInput.DeSelect();
			
			return;
		}
		
		UserConfiguredFrame ucf = UserConfigured.instance.GetFrame(userConfiguredFrameID);
		// Saving needs at least one filled pipe, cone or shell. An empty frame is neither saved
		// nor does the screen change.
		bool hasFilledPipe = false;
		for (int i = 0; i < ucf.populatedPipeUserConfiguredConeID.Length; i++) {
			if (ucf.populatedPipeUserConfiguredConeID[i] != -1) {
				hasFilledPipe = true;
				break;
			}
		}
		
		for (int i = 0; i < ucf.populatedPipeUserConfiguredShellID.Length; i++) {
			if (ucf.populatedPipeUserConfiguredShellID[i] != -1)  {
				hasFilledPipe = true;
				break;
			}
		}
		
		if (!hasFilledPipe) {
			Debug.Log("nothing is here");
			return;
		}
		
		Debug.Log("save name " + settingsFrameNameInput.value);
		ucf.name = settingsFrameNameInput.value;
		UserConfigured.instance.Save();
		
		pelsara_PanelManager.ShowScreen("Configurator_UserConfigurated", string.Empty, false, true, true, false);
	}
	
	/// <summary>
	/// Discard this instance.
	/// </summary>
	public void Discard() {
		// Only a frame created in this session is deleted. Discarding while editing keeps the
		// stored frame unchanged.
		if (SingletonComponent<GUI_Configurator>.instance.displaymode == GUI_Configurator.Displaymode.emptyframes)
		{
			UserConfigured.instance.DeleteCustomFrame( userConfiguredFrameID, true, true );
		}
		renderTexCam.enabled = false;
	}
	
	/// <summary>
	/// Sets to toggle to off (to hide the window).
	/// </summary>
	public void SetToggleToOff() {
		pelsara_PanelManager.instance.GetPanelInst("FrameConfigurator", "SaveScreen").m_ToggleState = false;
		pelsara_PanelManager.instance.GetPanelInst("FrameConfigurator", "Zuenmethode").m_ToggleState = false;
	}
	
	/// <summary>
	/// Centers the frame.
	/// </summary>
	public void CenterFrame() {
		float frameWidth = setFrame.pipeArrangement.x * 60f;
		float frameHeight = setFrame.pipeArrangement.y * 60f;
		
		Vector2 newPositionGrid;
		newPositionGrid.x = (scrollbarBackX.width - frameWidth) * 0.5f;
		
	}
	
	/// <summary>
	/// Sets the fuze line GFX.
	/// </summary>
	public void SetFuzeLineGfx() {
		
		Set_Fuze f = Settings.instance.GetFuze(lastselectedID);
		LineRenderer l = fuzeLineInstance.GetComponent<LineRenderer>();
		
		// A fuze of speed 0 fires everything at once, so the line and ignite marker are hidden.
		// The colour is still applied.
		if (f.speed != 0) {
			l.enabled = true;
			fuzeLineIgniteInstance.SetActive(true);
		}
		else {
			l.enabled = false;
			fuzeLineIgniteInstance.SetActive(false);
		}
		
		l.material.color = f.color;
	}
	
	/// <summary>
	/// Creates the back ground.
	/// </summary>
	public void CreateBackGround() {
		
		for (int i = 0; i < BackGroundInstances.Count; i++) {
			Destroy(BackGroundInstances[i]);
		}
		
		BackGroundInstances.Clear();
		
		// Cells are 60 wide, and each angular column boundary adds a 20-unit gap.
		int size = 60;
		int edge = 20;
		int elements = instancesFramePipeTable.Count;
		
		int m = -1;
		
		// For angular frames each cell is pushed right by 20 × the number of angular boundaries
		// before it in its row, and angular cells are dropped 10 units. m starts at -1 on each row
		// so the first cell gets no shift.
		if (setFrame.angularPipesLeft + setFrame.angularPipesRight > 0) {// angular frame x wird dann gesondert behandelt
			for (int i = 0; i < elements; i ++) {
				int w = i % (int)setFrame.pipeArrangement.x;
				
				if (w == 0) m = -1;
				
				if (w <= setFrame.angularPipesLeft || w >= (int)setFrame.pipeArrangement.x - setFrame.angularPipesRight) {
					m ++;
					if (w < setFrame.angularPipesLeft || w >= (int)setFrame.pipeArrangement.x - setFrame.angularPipesRight) {
						// angularX
						instancesFramePipeTable[i].transform.localPosition -= Vector3.up * 10;
					}
				}
				instancesFramePipeTable[i].transform.localPosition += Vector3.right * edge * m;
			}
		}

		// calculate ist offset for line spanning
		int additionalXSize = size * ((int)setFrame.pipeArrangement.x - setFrame.angularPipesLeft - setFrame.angularPipesRight);//wenn angular muss der hintergrund um die ungenutzten pipes verkleinert werden.
		elements = (int)setFrame.pipeArrangement.y;
		for (int i = 0; i < elements; i ++) {
			
			Debug.Log("create line " + i);
			
			// Row backgrounds alternate between the two line prefabs.
			GameObject background = NGUITools.AddChild(scrollroot, BackgroundLines[i%2]);
			BackGroundInstances.Add(background);
			UISprite[] sprites = background.GetComponentsInChildren<UISprite>();
			
			for (int j = 0; j < sprites.Length; j ++) {
				
				sprites[j].width = additionalXSize;
				
				// Hatched sprites draw at depth -50, above the other background sprites at -55,
				// and both stay behind the pipe widgets.
				if (sprites[j].name.Contains("Schraffur")) {
					sprites[j].depth = -50;
				}
				else {
					sprites[j].depth = -55;
				}
			}
				
			background.transform.localPosition = new Vector3(setFrame.angularPipesLeft * edge - size * 0.5f + size * setFrame.angularPipesLeft, -size * i, 10) + framePipeDropGrid.transform.localPosition;
		}
		
		Debug.Log (setFrame.angularPipesLeft);
		
		int LineSpaceing = size * (int)setFrame.pipeArrangement.y;
		for (int i = 0; i < setFrame.angularPipesLeft; i ++) {
			
			GameObject background = NGUITools.AddChild(scrollroot, BackGroundColAngular);
			BackGroundInstances.Add(background);
			
			UISprite[] sprites = background.GetComponentsInChildren<UISprite>();
			
			for (int j = 0; j < sprites.Length; j ++) {
				if (sprites[j].name.Contains("middle")) {
					sprites[j].height = LineSpaceing;
					sprites[j].depth = -50;
					
				}
				else {
					sprites[j].depth = -55;
				}
			}
			
			// Left angular column backgrounds are spaced 80 apart (edge + size) and span the full
			// height of all rows.
			background.transform.localPosition = new Vector3(i * edge + size * i, edge - size * setFrame.pipeArrangement.y * 0.5f, 10) + framePipeDropGrid.transform.localPosition;
		}
		
		for (int i = 0; i < setFrame.angularPipesRight; i ++) {
			
			GameObject background = NGUITools.AddChild(scrollroot, BackGroundColAngular);
			BackGroundInstances.Add(background);
			// Right angular backgrounds are mirrored on X and placed after the straight columns
			// plus the accumulated gaps.
			background.transform.localScale = new Vector3(-1,1,1);
			
			UISprite[] sprites = background.GetComponentsInChildren<UISprite>();
			
			for (int j = 0; j < sprites.Length; j ++) {
				if (sprites[j].name.Contains("middle")) {
					sprites[j].height = LineSpaceing;
					sprites[j].depth = -50;
					
				}
				else {
					sprites[j].depth = -55;
				}
			}
			
			background.transform.localPosition = new Vector3((setFrame.angularPipesLeft + 1 + i) * edge + ((setFrame.pipeArrangement.x - setFrame.angularPipesRight + i) * size), edge - size * setFrame.pipeArrangement.y * 0.5f, 10) + framePipeDropGrid.transform.localPosition;
		} 
		
		// The background rebuild also refreshes the fuze line appearance.
		SetFuzeLineGfx();
	}

	/// <summary>
	/// Inits the zuendmethode (ignition method).
	/// </summary>
	public void InitZuendmethode() {
		StartCoroutine(FillFuzeGrid());
	}
	
	/// <summary>
	/// Fills the fuze grid.
	/// </summary>
	private IEnumerator FillFuzeGrid() {
		
		ClearFuzeTable();
		
		//zeitgebundene Initialisierung hinter "yield" legen (an dieser Stelle yield return 0;)
		yield return null;
		
		int elements = Settings.instance.fuzeTypes.Length;
		
		for (int i = 0; i < elements; i ++) {
            GameObject go = NGUITools.AddChild(zeunMethodeGrid.gameObject, zuendmethodePrefab);
			go.GetComponentInChildren<UILabel>().text = Loka.instance.Translate(Settings.instance.fuzeTypes[i].name);
			go.GetComponent<UIButton>().defaultColor = i % 2 == 0 ? backgroundColor[0] : backgroundColor[1];
			go.GetComponent<UIButton>().tweenTarget.GetComponent<UIWidget>().color = i % 2 == 0 ? backgroundColor[0] : backgroundColor[1];
			UIButtonMessageSS ubss = go.GetComponentInChildren<UIButtonMessageSS>();
			ubss.target = gameObject;
			ubss.functionName = "SelectFuze";
			ubss.Message = Settings.instance.fuzeTypes[i].fuzeID.ToString();
			
			// The toggle and description follow the frame's stored fuze, not lastselectedID.
			// Unsaved choices from a previous opening are therefore not shown.
			if (userConfiguredFrame != null) {
				if (userConfiguredFrame.fuzeIDOverride == Settings.instance.fuzeTypes[i].fuzeID) {
					go.GetComponent<UIToggle>().value = true;
					zuendMethodeDescriptionLabel.text = Loka.instance.Translate("$_DESCRIPTION_FUZETYPE_ID" + Settings.instance.fuzeTypes[i].fuzeID);
				}
				else {
					go.GetComponent<UIToggle>().value = false;
				}
			}
			zuenmethodeInstances.Add(go);
		}
		//zeitgebundene Initialisierung dahinter
		yield return 0;
		zeunMethodeGrid.Reposition();
		
	}

	/// <summary>
	/// Clears the fuze table.
	/// </summary>
	public void ClearFuzeTable() {
		int elements = zuenmethodeInstances.Count;
		for (int i = 0; i < elements; i ++) {
			Destroy(zuenmethodeInstances[i]);
		}
		zuenmethodeInstances.Clear();
	}

	/// <summary>
	/// Selects the fuze.
	/// </summary>
	/// <param name="id">I.</param>
	public void SelectFuze(string id) {
		// Throws on a non-numeric message. The IDs come from fuzeID.ToString() in FillFuzeGrid.
		lastselectedID = int.Parse(id);
		zuendMethodeDescriptionLabel.text = Loka.instance.Translate("$_DESCRIPTION_FUZETYPE_ID" + lastselectedID);
	}

	/// <summary>
	/// Saves the fuze.
	/// </summary>
	public void SaveFuze() {
		// The choice is applied to the frame only here. SelectFuze alone changes just the working
		// selection and the description.
		userConfiguredFrame.fuzeIDOverride = lastselectedID;
		userConfiguredFrame.SetTriggerChannel();
		SetFuzeLineGfx();
	}

	/// <summary>
	/// Resets the panels (scroller).
	/// </summary>
	public void ResetPanels ()
	{
		frameDragPanel.ResetPosition();
		selectionDragPanel.ResetPosition();
	}
}
