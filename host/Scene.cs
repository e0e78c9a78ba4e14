using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The objects the game's scenes would hold, built in code when the engine loads a scene: "Splash"
/// (the logo's animation), "LanguageChoose" (the language window), "main" (the kept singletons, the
/// UI root with its camera and drag root, the panel manager with every screen (component,
/// pelsara_Panel data, widgets, prefabs) and Settings' catalogue; the effects' singletons anew on
/// each load) and a venue's scene (ground, placement areas, cameras, placement and show singletons).
/// Each scene is built under an inactive holder and then woken at once, as a scene load does.
/// </summary>
public static class Scene
{
	public const int UILayer = 5, FrameLayer = 9;
	const int GroundLayer = 8;
	/// <summary>Where the screens' panels sit when hidden: far off, so no pointer reaches them.</summary>
	static readonly Vector3 OffScreen = new Vector3(0, 5000, 0);

	static GameObject Prefabs, UIRoot, Manager;
	public static Camera UICam;
	static GameObject holder;
	static LoadingAnim loader;
	static readonly List<Component> toFill = new List<Component>();

	/// <summary>name, component, callbacks (OnShow, AfterShow, OnHide), extra panels. Every
	/// screen has a main panel "Panel" that makes the calls.</summary>
	static readonly (string name, Type comp, string onShow, string afterShow, string onHide, string[] panels)[] Screens = {
		("MainMenu", typeof(GUI_MainMenu), "SetDropRoot", null, null, null),
		("Choose", typeof(GUI_PlayScreen), "Init", null, null, null),
		("LevelSelect", typeof(GUI_SelectLevel), "Init", null, null, null),
		("LoadLevel", typeof(GUI_LoadLevel), "Init", null, null, null),
		("Options", typeof(GUI_Options), "Init", null, null, null),
		("Credits", typeof(GUI_Credits), "Init", null, "DeInit", null),
		("Help", typeof(GUI_HelpScreen), "Init", null, null, null),
		("Loader", typeof(LoadingAnim), null, null, null, null),
		("MusicLoad", typeof(GUI_MusicLoad), "Init", null, "Deinit", null),
		("MusicLoadWarning", null, null, null, null, new[] { "CenterPanel" }),
		("Placement", typeof(GUI_Placement), "Init", null, null, null),
		("Sequencer", typeof(GUI_Sequencer), "Init", "AfterShow", "DeInit", null),
		("InGameFrameInfo", typeof(GUI_InGameFrameInfo), "Init", null, "DeInit", null),
		("InGame", typeof(GUI_InGame), "Init", null, null, null),
		("InGamePause", typeof(GUI_IngamePause), null, null, null, null),
		("Result", typeof(GUI_Result), "init", null, null, null),
		("SaveLevel", typeof(GUI_SaveLevel), "Init", null, null, null),
		("SaveAndExitLevel", typeof(GUI_SaveAndExitLevel), "Init", null, null, null),
		("SaveScreen", typeof(GUI_Save), "Init", null, null, null),
		("Configurator_UserConfigurated", typeof(GUI_Configurator), "Init", "AfterShow", null, null),
		("FrameConfigurator", typeof(GUI_FrameConfiguration), "Init", null, "DeInit", new[] { "SaveScreen", "Zuenmethode" }),
		("FrameInfo", typeof(GUI_FrameInfo), "Init", null, null, null),
		("EffectInfo", typeof(EffektInfo), "Init", null, null, null),
	};

	/// <summary>Kept across loads with the UI (DontDestroyOnLoad): what the screens need in every scene.</summary>
	static readonly Type[] Kept = {
		typeof(UserConfigured), typeof(Level), typeof(Loka), typeof(TrackingManager), typeof(BackGoundSound), typeof(CalcPoints), typeof(NAudioConverter),
		typeof(OpenFileDialog), typeof(VideoRecord), typeof(AVREC), typeof(GUI_Loading), typeof(IconToSpriteNameDB), typeof(GUI_Helper), typeof(HUDFPS),
		typeof(View3DControle), typeof(Settings),
	};
	/// <summary>A scene's own: every scene that fires effects holds them (main for the configurator's preview, a venue for the show).</summary>
	static readonly Type[] Effects = { typeof(TriggerMechanic), typeof(TimeSinceLevelStarted), typeof(LevelSpecificInstances) };
	static readonly Type[] VenueOwn = { typeof(CameraMechanic), typeof(CamMoveSwitcher), typeof(CameraMovement), typeof(Placement) };

	public static GameObject Prefab(string name, params Type[] comps) => Fill.Child(Prefabs.transform, name, comps);

	static T Get<T>() where T : Component => (T)Fill.Registered[typeof(T)];
	static GameObject Screen(string name) => Manager.transform.Find(name).gameObject;
	static Transform MainPanel(string screen) => Manager.transform.Find(screen + "/Panel");

	/// <summary>The start: the engine loads the first scene; each level load builds the scene it loads.</summary>
	public static void Start()
	{
		EngineLoop.SceneBuilder = Load;
		Application.LoadLevel("Splash");
	}

	/// <summary>Builds the objects the scene holds under an inactive holder, then wakes them at once
	/// and stands them at the top level, as a scene load does. "main" brings the UI and the kept
	/// singletons only once: later loads find them kept. Any other scene is a venue.</summary>
	static void Load(string scene)
	{
		toFill.Clear();
		holder = new GameObject(scene);
		holder.SetActive(false);
		bool first = scene == "main" && UIRoot == null;
		var kept = new List<Transform>();
		if (scene == "Splash") Splash();
		else if (scene == "LanguageChoose") LanguageWindow();
		else
		{
			if (first) { BuildMain(); kept.AddRange(holder.transform.Cast<Transform>()); }
			Singletons(Effects);
			if (scene != "main") { Singletons(VenueOwn); BuildVenue(); }
		}
		foreach (Component c in toFill) Fill.Comp(c, c.transform.Find("Panel"));
		if (first) AfterFill();
		holder.SetActive(true);
		foreach (Transform t in holder.transform.Cast<Transform>().ToArray())
		{
			t.parent = null;
			if (kept.Contains(t)) Object.DontDestroyOnLoad(t);
		}
		Object.Destroy(holder);
		if (first) pelsara_PanelManager.ShowScreen("MainMenu", "", false, true);
	}

	static void Singletons(Type[] types)
	{
		foreach (Type t in types) Register(Fill.Child(holder.transform, t.Name, t).GetComponent(t));
	}

	/// <summary>The splash: the logo's animation plays, and Splash loads the language scene once it stops.</summary>
	static void Splash()
	{
		GameObject go = Fill.Child(holder.transform, "Splash", typeof(Splash), typeof(Animation));
		go.GetComponent<Animation>().clip = new AnimationClip { name = "Logo", length = 2f };
		Register(go.GetComponent<Splash>());
	}

	/// <summary>The language scene: its own Loka (no data: nothing there is translated), the window
	/// with the language popup and a continue button that sends Load.</summary>
	static void LanguageWindow()
	{
		Fill.Child(holder.transform, "Loka", typeof(Loka));
		GameObject go = Fill.Child(holder.transform, "LanguageChoose", typeof(GUI_LanguageWindow));
		GUI_LanguageWindow w = go.GetComponent<GUI_LanguageWindow>();
		w.languagePopupList = Fill.Child(go.transform, "languagePopupList", typeof(UIPopupList)).GetComponent<UIPopupList>();
		w.languagePopupList.items.AddRange(Languages);
		OnChange(w.languagePopupList, w, "ChangeLanguage");
		UIButtonMessageSS button = Fill.Child(go.transform, "Continue", typeof(UIButtonMessageSS), typeof(BoxCollider)).GetComponent<UIButtonMessageSS>();
		button.target = go;
		button.functionName = "Load";
		Register(w);
	}

	/// <summary>The main scene's kept part: the singletons, the UI root with every screen, the prefabs and Settings' catalogue.</summary>
	static void BuildMain()
	{
		Fill.Registered.Clear();
		Prefabs = new GameObject("Prefabs") { layer = UILayer };
		Prefabs.SetActive(false);
		Object.DontDestroyOnLoad(Prefabs);
		Singletons(Kept);
		BuildUI();
		Catalogue.Build(Get<Settings>());
		Catalogue.Authored(Get<UserConfigured>());
		Get<Loka>().lokaData = LoadLoka();
		Wire();
	}

	static void Register(Component c)
	{
		Fill.Registered[c.GetType()] = c;
		toFill.Add(c);
	}

	static void BuildUI()
	{
		UIRoot = Fill.Child(holder.transform, "UI Root", typeof(UIRoot));
		UIRoot.layer = UILayer;
		UIRoot.transform.position = new Vector3(0, 10000, 0);
		GameObject cam = Fill.Child(UIRoot.transform, "UICamera", typeof(Camera), typeof(UICamera));
		cam.transform.localPosition = new Vector3(0, 0, -1000);
		UICam = cam.GetComponent<Camera>();
		UICam.orthographic = true;
		UICam.orthographicSize = UnityEngine.Screen.height / 2f;
		UICam.cullingMask = 1 << UILayer;
		GameObject drag = Fill.Child(UIRoot.transform, "DragDropRoot", typeof(UIDragDropRoot), typeof(Snapper));
		Fill.Registered[typeof(UIDragDropRoot)] = drag.GetComponent<UIDragDropRoot>();
		drag.GetComponent<Snapper>().mTrans = Fill.Child(drag.transform, "SnapPoint", typeof(UIAnchor)).transform;
		Manager = Fill.Child(UIRoot.transform, "PanelManager", typeof(pelsara_PanelManager));
		foreach (var s in Screens)
		{
			GameObject screen = Fill.Child(Manager.transform, s.name);
			Panel(screen, "Panel", s.onShow, s.afterShow, s.onHide);
			if (s.panels != null) foreach (string p in s.panels) Panel(screen, p, null, null, null);
			if (s.comp != null) Register(Fill.Add(screen, s.comp));
		}
		loader = (LoadingAnim)Fill.Registered[typeof(LoadingAnim)];
		Fill.Registered.Remove(typeof(LoadingAnim));
		// the fuze panel fills itself on show
		pelsara_Panel z = Manager.transform.Find("FrameConfigurator/Zuenmethode").GetComponent<pelsara_Panel>();
		z.m_CallFunctions = true;
		z.m_CallOnShow = "InitZuendmethode";
		// the configurator's save and fuze panels are toggled panels: they enter folded away (ToggleOff)
		foreach (string s in new[] { "SaveScreen", "Zuenmethode" }) Manager.transform.Find("FrameConfigurator/" + s).GetComponent<pelsara_Panel>().m_ExtraToggleState = true;
		// the info screens are shown by their one panel's name
		foreach (string s in new[] { "InGameFrameInfo", "FrameInfo" }) MainPanel(s).GetComponent<pelsara_Panel>().m_PanelName = "CenterPanel";
	}

	static GameObject Panel(GameObject screen, string name, string onShow, string afterShow, string onHide)
	{
		GameObject go = Fill.Child(screen.transform, name, typeof(pelsara_Panel));
		pelsara_Panel p = go.GetComponent<pelsara_Panel>();
		p.m_PanelName = name;
		p.m_PositionOffScreen = p.m_PositionOffAfterScreen = p.m_PositionToggleOff = OffScreen;
		p.m_AlphaOffScreen = p.m_AlphaOffAfterScreen = p.m_AlphaToggleOff = 0;
		p.m_Duration = 0.25f;
		p.m_CallTarget = screen;
		p.m_CallFunctions = onShow != null || afterShow != null || onHide != null;
		p.m_CallOnShow = onShow ?? "";
		p.m_CallAfterShow = afterShow ?? "";
		p.m_CallOnHide = onHide ?? "";
		p.m_CallAfterHide = "";
		go.transform.localPosition = OffScreen;
		go.SetActive(false);
		return go;
	}

	/// <summary>The venue: a floor, two placement areas (the second, a pier, for ground racks only),
	/// the placement and render-texture cameras, the show cameras and the camera that moves between them.</summary>
	static void BuildVenue()
	{
		GameObject ground = Fill.Child(holder.transform, "Ground", typeof(BoxCollider));
		ground.layer = GroundLayer;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.GetComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		GameObject area = Fill.Child(holder.transform, "PlacementArea", typeof(BoxCollider));
		area.GetComponent<BoxCollider>().size = new Vector3(60, 1, 40);
		area.GetComponent<BoxCollider>().enabled = false;
		GameObject pier = Fill.Child(holder.transform, "PierArea", typeof(BoxCollider));
		pier.transform.position = new Vector3(0, 0, 60);
		pier.GetComponent<BoxCollider>().size = new Vector3(30, 1, 10);
		pier.GetComponent<BoxCollider>().enabled = false;

		CameraMovement cm = Get<CameraMovement>();
		cm.placementCam = Fill.Child(holder.transform, "PlacementCamera", typeof(Camera)).GetComponent<Camera>();
		cm.renderTexCam = Fill.Child(holder.transform, "RenderTexCamera", typeof(Camera)).GetComponent<Camera>();
		cm.renderTexCam.gameObject.SetActive(false);
		cm.placementAreas = new[] { new PlacementArea { placementModeArea = area.GetComponent<BoxCollider>(), placementAreaMin = new Vector3(-30, 0, -20), placementAreaMax = new Vector3(30, 0, 20),
			distance = 40, focusX = 45, allowedEffectType = new List<Set_EffectType> { Set_EffectType.floor, Set_EffectType.high60, Set_EffectType.high100, Set_EffectType.high210, Set_EffectType.flameprojector, Set_EffectType.flameprojectorHeight } },
			new PlacementArea { placementModeArea = pier.GetComponent<BoxCollider>(), placementAreaMin = new Vector3(-15, 0, 55), placementAreaMax = new Vector3(15, 0, 65),
			placementFocusPos = pier.transform.position, distance = 30, focusX = 45, allowedEffectType = new List<Set_EffectType> { Set_EffectType.floor } } };

		CamMoveSwitcher cs = Get<CamMoveSwitcher>();
		var cams = new List<Cam>();
		foreach (var (name, pos, yaw) in new[] { ("Quay", new Vector3(0, 5, -80), 0f), ("Water", new Vector3(60, 3, -60), -40f), ("Tower", new Vector3(-40, 30, -50), 30f) })
		{
			GameObject c = Fill.Child(holder.transform, "Cam " + name, typeof(Camera));
			c.transform.position = pos;
			c.transform.rotation = Quaternion.Euler(-15, yaw, 0);
			c.SetActive(cams.Count == 0);
			cams.Add(new Cam { name = name, cameraID = cams.Count, camObject = c.GetComponent<Camera>() });
		}
		cams[0].camObject.tag = "MainCamera";
		cs.cams = cams.ToArray();
		GameObject moving = Fill.Child(holder.transform, "MovingCamera", typeof(Camera));
		moving.SetActive(false);
		cs.movingCamera = moving.GetComponent<Camera>();
		cs.movingCameraTransform = moving.transform;
		cs.animCurve = AnimationCurve.Linear(0, 0, 1, 1);

		Placement pl = Get<Placement>();
		pl.groundLayer = 1 << GroundLayer;
		pl.frameLayer = 1 << FrameLayer;
		pl.gizmo = Fill.Child(holder.transform, "Gizmo", typeof(Gizmo)).GetComponent<Gizmo>();
		pl.gizmo.gameObject.layer = FrameLayer;
		pl.gizmo.coloredMaterial = new Material(Shader.Find("Unlit/Texture"));
		Fill.Comp(pl.gizmo);
		// the rotater: a handle beside the rack that the placement camera's picking finds
		pl.gizmo.rotater.transform.localPosition = new Vector3(4, 0, 0);
		pl.gizmo.rotater.layer = FrameLayer;
		Fill.Add<BoxCollider>(pl.gizmo.rotater).size = new Vector3(2, 1, 2);
		// the Placement screen's Delete button removes the selected rack of this venue
		MainPanel("Placement").Find("Delete").GetComponent<UIButtonMessageSS>().target = pl.gameObject;
		Get<CameraMechanic>().placementLights = Fill.Child(holder.transform, "PlacementLights", typeof(Light));
	}

	static LokaData LoadLoka()
	{
		LokaData d = ScriptableObject.CreateInstance<LokaData>();
		using (var r = new StreamReader(typeof(Scene).Assembly.GetManifestResourceStream("loka.tsv")))
		foreach (string line in r.ReadToEnd().Split('\n').Skip(1))
		{
			string[] p = line.TrimEnd('\r').Split('\t');
			if (p.Length >= 3) d.entries.Add(new LokaObject { Key = p[0], English = p[1], German = p[2] });
		}
		return d;
	}

	/// <summary>What the generic fill cannot know: shared objects the editor wired and the prefabs'
	/// contents.</summary>
	static void Wire()
	{
		GUI_Sequencer seq = Get<GUI_Sequencer>();
		seq.cam = UICam;
		Transform sp = MainPanel("Sequencer");
		// the rows and the play-head share x = 0 for the song's start; the selection lies below
		GameObject lineView = Fill.Child(sp, "LineView", typeof(UIScrollView));
		lineView.transform.localPosition = new Vector3(-600, 100, 10);
		seq.dragPanelSequenceLine = lineView.GetComponent<UIScrollView>();
		seq.lineTable = Fill.Child(lineView.transform, "LineTable", typeof(UITable)).GetComponent<UITable>();
		GameObject topView = Fill.Child(sp, "TopLineView", typeof(UIScrollView));
		topView.transform.localPosition = new Vector3(-600, 330, 0);
		seq.dragPanelSequenceAlwaysLine = topView.GetComponent<UIScrollView>();
		seq.alwaysLineTable = Fill.Child(topView.transform, "TopLineTable", typeof(UITable)).GetComponent<UITable>();
		seq.slider = Fill.Child(topView.transform, "PlayHead", typeof(GUI_SequencerSlider), typeof(BoxCollider)).GetComponent<GUI_SequencerSlider>();
		GameObject selView = Fill.Child(sp, "SelectionView", typeof(UIScrollView));
		selView.transform.localPosition = new Vector3(-600, -300, 0);
		seq.dragPanelSelection = selView.GetComponent<UIScrollView>();
		seq.selectionGrid = Fill.Child(selView.transform, "SelectionGrid", typeof(UIGrid)).GetComponent<UIGrid>();
		seq.timeCode = Fill.Child(sp, "TimeCode", typeof(UILabel)).GetComponent<UILabel>();
		seq.timeCode.height = 20;
		seq.startTimeCalcAnchor = Fill.Child(Get<UIDragDropRoot>().transform, "StartTimeAnchor", typeof(UIAnchor)).GetComponent<UIAnchor>();
		seq.topSnapAnchor = Get<UIDragDropRoot>().transform.Find("SnapPoint").GetComponent<UIAnchor>();
		seq.containerColors = new[] { Color.blue, Color.red, Color.yellow, Color.green };
		seq.linePrefab = Prefab("Line", typeof(GUI_SequenceLine), typeof(BoxCollider), typeof(DragDropSurface_Sequence_SelteRia), typeof(UIDragScrollView));
		seq.addLinePrefab = Prefab("AddLine", typeof(GUI_SequenceLine), typeof(BoxCollider), typeof(UIButtonMessageSS));
		seq.addLinePrefab.GetComponent<UIButtonMessageSS>().functionName = "AddOneLine";
		seq.waveLine = Prefab("WaveLine", typeof(GUI_SequenceLine), typeof(BoxCollider));
		Fill.Child(seq.waveLine.transform, "Texture", typeof(UITexture)).GetComponent<UITexture>().height = 64;
		Fill.Child(seq.linePrefab.transform, "Icon").SetActive(false);
		foreach (GameObject line in new[] { seq.linePrefab, seq.addLinePrefab, seq.waveLine })
		{
			line.GetComponent<BoxCollider>().size = new Vector3(1, 64, 10);
			Fill.Go(line);
			line.GetComponent<GUI_SequenceLine>().lineSprite.height = 64;
		}
		seq.ImageButtonSelectionPrefab = Prefab("SequencerItem", typeof(GUI_ImageButtonSequencer), typeof(DragDropItem_SequenceSelection_SelteRia), typeof(BoxCollider));
		seq.ImageButtonSelectionPrefab.GetComponent<BoxCollider>().size = new Vector3(64, 64, 10);
		seq.containerPrefab = Prefab("SequencerContainer", typeof(GUI_SequencerContainer));

		GUI_MusicLoad ml = Get<GUI_MusicLoad>();
		ml.musicLinePrefab = Prefab("MusicLine", typeof(GUI_MusicTrackLineBinding), typeof(UIButtonMessageSS), typeof(UIButton), typeof(BoxCollider), typeof(UIDragScrollView));
		ml.musicLinePrefabNone = Prefab("MusicLineNone", typeof(GUI_MusicTrackLineBinding));
		// the choose button: its collider is what the screen enables once a row is picked
		ml.chooseButton = Fill.Child(MainPanel("MusicLoad"), "chooseButton", typeof(BoxCollider), typeof(UIButton)).GetComponent<BoxCollider>();
		ml.chooseButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(ml, "SelectMusic"));

		GUI_Placement gp = Get<GUI_Placement>();
		gp.FrameDragDropItemPrefab = Prefab("PlacementItem", typeof(GUI_ImageButton), typeof(DragDropItem_Placement_SelteRia), typeof(BoxCollider));
		gp.FrameDragDropItemPrefab.GetComponent<BoxCollider>().size = new Vector3(100, 100, 10);
		GameObject list = Fill.Child(MainPanel("Placement"), "FrameList", typeof(UIScrollView));
		list.transform.localPosition = new Vector3(-500, -250, 0);
		gp.dragpanel = list.GetComponent<UIScrollView>();
		gp.framePlacementSelection = Fill.Child(list.transform, "FrameTable", typeof(UITable)).GetComponent<UITable>();
		Fill.Add<EnableDisablePlacement>(MainPanel("Placement").gameObject);
		UIButtonMessageSS delete = Fill.Child(MainPanel("Placement"), "Delete", typeof(UIButtonMessageSS), typeof(BoxCollider)).GetComponent<UIButtonMessageSS>();
		delete.transform.localPosition = new Vector3(560, -300, 0);
		delete.functionName = "DeleteSelected";

		GUI_LoadLevel ll = Get<GUI_LoadLevel>();
		ll.buttonPrefab = Prefab("LoadLevelLine", typeof(GUI_LoadLevelLine), typeof(UIButtonMessageSS), typeof(UIButton), typeof(UIToggle), typeof(BoxCollider));
		Fill.Child(ll.buttonPrefab.transform, "Select");

		GUI_SelectLevel sl = Get<GUI_SelectLevel>();
		sl.levelSelectBinding = new LevelSelectBinding[Get<Settings>().levels.Length];
		for (int i = 0; i < sl.levelSelectBinding.Length; i++)
		{
			sl.levelSelectBinding[i] = new LevelSelectBinding { buttonMessage = Fill.Child(MainPanel("LevelSelect"), "Level" + i, typeof(UIButtonMessageSS), typeof(BoxCollider)).GetComponent<UIButtonMessageSS>() };
			sl.levelSelectBinding[i].buttonMessage.target = Screen("LevelSelect");
			sl.levelSelectBinding[i].buttonMessage.functionName = "SelectLevel";
		}

		Get<GUI_Helper>().ImageButtonPrefab = Prefab("ImageButton", typeof(GUI_ImageButton), typeof(BoxCollider));
		Get<GUI_HelpScreen>().prefabTutorialHeadLine = Prefab("HelpHeadLine", typeof(UILabel));
		Get<GUI_HelpScreen>().prefabTutorialLineOnlyText = Prefab("HelpText", typeof(UILabel));
		GUI_Credits cr = Get<GUI_Credits>();
		cr.line = Prefab("CreditsLine", typeof(UISprite));
		cr.circle = Prefab("CreditsCircle", typeof(UISprite));
		cr.text = Prefab("CreditsText");
		cr.headLineText = Prefab("CreditsHeadLine");
		foreach (GameObject t in new[] { cr.text, cr.headLineText }) { Fill.Child(t.transform, "littleText", typeof(UILabel)); Fill.Child(t.transform, "bigText", typeof(UILabel)); }
		cr.creditsEntrys = new[] { new CreditsEntry { HeadLine = true, bigEntry = "Credits", littleEntry = "", buttomLineEntry = "Host" },
			new CreditsEntry { bigEntry = "Fireworks", littleEntry = "Code" } };
		loader.loka = Fill.Add<LokaLabel>(MainPanel("Loader").gameObject);
		loader.loka.key = "$_LABEL_LOADING";
		loader.label = loader.loka.GetComponent<UILabel>();
		Get<View3DControle>().previewButton = Fill.Child(Get<View3DControle>().transform, "previewButton", typeof(LokaLabel)).GetComponent<LokaLabel>();
		Get<View3DControle>().previewButton.key = "$_FRAMECONFIGURATOR_BUTTON_PREVIEW";
		Get<IconToSpriteNameDB>().iconToSpriteName = Enum.GetValues(typeof(IconPart)).Cast<IconPart>().Distinct().Select(p => new IconToSpriteName { part = p, spriteName = p.ToString() }).ToArray();
		// the main menu: the version, the logo that follows the language (blank art), the buttons'
		// labels (the racks' label smaller in German) and Quit
		Transform menu = MainPanel("MainMenu");
		Fill.Child(menu, "Version", typeof(UILabel), typeof(VersionNumber));
		SpriteLogo logo = Fill.Child(menu, "Logo", typeof(UITexture), typeof(SpriteLogo)).GetComponent<SpriteLogo>();
		logo.germantex = new Texture2D(512, 128) { name = "LogoGerman" };
		logo.othertex = new Texture2D(384, 128) { name = "Logo" };
		foreach (string b in new[] { "Play", "Racks", "Options", "Credits", "Quit" })
			Fill.Add<LokaLabel>(Fill.Child(menu, b + "Label")).key = "$_MAINMENU_BUTTON_" + b.ToUpperInvariant();
		LanguageSmaller smaller = Fill.Add<LanguageSmaller>(menu.Find("RacksLabel").gameObject);
		smaller.lang = Loka.Language.German;
		smaller.size = 12;
		Fill.Comp(logo);
		Fill.Comp(smaller);
		UIButtonMessageSS quit = Fill.Child(menu, "Quit", typeof(UIButtonMessageSS), typeof(BoxCollider)).GetComponent<UIButtonMessageSS>();
		quit.target = Screen("MainMenu");
		quit.functionName = "QuitGame";
		// the "Pause" input button pauses and resumes the show
		UIButtonMessageSS pause = Fill.Child(MainPanel("InGame"), "PauseKey", typeof(Pause), typeof(UIButtonMessageSS)).GetComponent<UIButtonMessageSS>();
		pause.GetComponent<Pause>().message = pause;
		pause.target = Screen("InGame");
		pause.functionName = "Pause";

		GUI_FrameConfiguration fc = Get<GUI_FrameConfiguration>();
		fc.dragDropItemPrefab = Prefab("ConfiguratorItem", typeof(GUI_DragDropItem), typeof(GUI_ImageButton), typeof(BoxCollider));
		fc.DropSectionPrefab = Prefab("PipeDrop", typeof(GUI_Piperepresentation), typeof(DragDropSurface_SelteRia), typeof(BoxCollider));
		fc.billboardIcon3D = Prefab("PipeIcon3D", typeof(GUI_Piperepresentation), typeof(DragDropSurface_SelteRia), typeof(BoxCollider));
		fc.zuendmethodePrefab = Prefab("FuzeButton", typeof(UISprite), typeof(UIButton), typeof(UIToggle), typeof(UIButtonMessageSS), typeof(BoxCollider));
		Fill.Child(fc.zuendmethodePrefab.transform, "Label", typeof(UILabel));
		fc.fuzeLinePrefab = Prefab("FuzeLine", typeof(LineRenderer));
		fc.fuzeLineIgnitePrefab = Prefab("FuzeIgnite", typeof(ParticleSystem));
		fc.BackgroundLines = new[] { Prefab("BackgroundLine0", typeof(UISprite)), Prefab("BackgroundLine1", typeof(UISprite)) };
		fc.BackGroundColAngular = Prefab("BackgroundAngular", typeof(UISprite));
		// a drag item and its copy placed on a pipe: their look colliders are size templates only,
		// the drag look's empty, so an item on the rack hides no pipe from the 3D view's picking
		DragDropItem_SelteRia item = fc.dragDropItemPrefab.GetComponent<DragDropItem_SelteRia>();
		item.prefab = Prefab("ConfiguratorPlaced", typeof(GUI_DragDropItem), typeof(GUI_ImageButton), typeof(BoxCollider));
		foreach (DragDropItem_SelteRia d in new[] { item, item.prefab.GetComponent<DragDropItem_SelteRia>() })
		{
			d.normalBoxCollider = Fill.Child(d.transform, "NormalCollider", typeof(BoxCollider)).GetComponent<BoxCollider>();
			d.dragDropBoxCollider = Fill.Child(d.transform, "DragCollider", typeof(BoxCollider)).GetComponent<BoxCollider>();
			d.normalBoxCollider.enabled = d.dragDropBoxCollider.enabled = false;
			d.normalBoxCollider.size = new Vector3(100, 100, 0);
			d.dragDropBoxCollider.size = Vector3.zero;
		}
		// the pipe icons on the 3D rack take pipe items; their "Back" stays when the icon is refilled
		fc.billboardIcon3D.GetComponent<BoxCollider>().size = Vector3.one * 5000;
		fc.billboardIcon3D.GetComponent<DragDropSurface_SelteRia>().acceptedDragDropType = DragDropItemTye.pipe;
		fc.billboardIcon3D.GetComponent<DragDropSurface_SelteRia>().back = fc.billboardIcon3D.GetComponent<GUI_Piperepresentation>().back = Fill.Child(fc.billboardIcon3D.transform, "Back");
		// the selection (a "Table" by name: items dropped off a pipe go back to it) on the left
		fc.selectionGrid = Fill.Child(MainPanel("FrameConfigurator"), "SelectionTable", typeof(UIGrid)).GetComponent<UIGrid>();
		fc.selectionGrid.transform.localPosition = new Vector3(-500, -200, 0);
		// the 3D view: the rack stands apart, seen from above by the view's camera; View3DControle's
		// collider is the view's area on screen, whose pointer fraction is scaled to that camera's pixels
		fc.create3dFramePos = Fill.Child(holder.transform, "Rack3D").transform;
		fc.create3dFramePos.position = new Vector3(0, -1000, 0);
		View3DControle view = Get<View3DControle>();
		view.transform.parent = MainPanel("FrameConfigurator");
		view.transform.localPosition = Vector3.zero;
		view.gameObject.layer = UILayer;
		Fill.Add<BoxCollider>(view.gameObject).size = new Vector3(640, 360, 1);
		// the preview's framing moves the camera between the near and far poses, above the rack too
		Camera[] cams = new[] { "View3DCamera", "NearCamera", "FarCamera" }.Select(n => Fill.Child(fc.create3dFramePos, n, typeof(Camera)).GetComponent<Camera>()).ToArray();
		for (int i = 0; i < 3; i++)
		{
			cams[i].transform.localPosition = new Vector3(0.75f, i == 2 ? 40 : 10, 0.25f);
			cams[i].transform.rotation = Quaternion.Euler(90, 0, 0);
			cams[i].orthographic = true;
			cams[i].orthographicSize = 1.5f;
			cams[i].enabled = i == 0;
		}
		view.view3DCam = cams[0];
		// pressing the view and dragging turns its camera around the rack's middle: SetMousOrbPos gives
		// that middle in hundredths, under the point the camera looks at
		view.mouseOrb = Fill.Add<MouseOrb>(cams[0].gameObject);
		Transform orbit = Fill.Child(fc.create3dFramePos, "OrbitCentre").transform;
		orbit.localPosition = new Vector3(0.75f, 0, 0.25f);
		orbit.localScale = Vector3.one * 0.01f;
		view.mouseOrb.target = view.mouseOrbTarget = Fill.Child(orbit, "OrbitTarget").transform;
		view.nearestCam = cams[1];
		view.farestCam = cams[2];
		view.rendertTextureSize = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		foreach (GameObject p in new[] { seq.ImageButtonSelectionPrefab, seq.containerPrefab, ml.musicLinePrefab, ml.musicLinePrefabNone, gp.FrameDragDropItemPrefab, ll.buttonPrefab, Get<GUI_Helper>().ImageButtonPrefab,
			fc.dragDropItemPrefab, item.prefab, fc.DropSectionPrefab, fc.billboardIcon3D })
			Fill.Go(p);
	}

	static void AfterFill()
	{
		GUI_Sequencer seq = Get<GUI_Sequencer>();
		// the ruler's copies of the time code and the loading labels start from the loaded key
		foreach (LoadingAnim a in new[] { seq.sequencerAnimButton, seq.sequencerAnimButtonPause })
		{
			a.loka.key = "$_LABEL_LOADING";
			a.label = a.loka.label;
		}
		seq.startTimeCalcAnchor.transform.position = new Vector3(seq.lineTable.transform.position.x, seq.startTimeCalcAnchor.transform.position.y, 0);
		Snapper snap = Get<UIDragDropRoot>().GetComponent<Snapper>();
		snap.mTrans.position = new Vector3(seq.lineTable.transform.position.x, snap.mTrans.position.y, 0);
		seq.saveing.SetActive(false);
		seq.pausebutton.SetActive(false);
		Get<GUI_MusicLoad>().chooseButton.enabled = false;
		// the options' volumes reach the menu music as well as the show's source
		GUI_Options opt = Get<GUI_Options>();
		opt.musicAudioSources = new[] { Get<BackGoundSound>().audioSource };
		OnChange(opt.sliderOverAll, opt, "OnSliderChangeOverall");
		OnChange(opt.sliderMusic, opt, "OnSliderChangeMusic");
		OnChange(opt.sliderEffects, opt, "OnSliderChangeEffects");
		OnChange(opt.languagePopupList, opt, "ChangeLanguage");
		OnChange(opt.resolutionPopupList, opt, "ChangeResolution");
		OnChange(opt.toogleWindowMode, opt, "ChangeFullscreenMode");
		opt.languagePopupList.items.AddRange(Languages);
	}

	/// <summary>The languages that loka.tsv has entries for, as the game's language popups name them.</summary>
	static readonly string[] Languages = { "English", "Deutsch" };

	/// <summary>Wires a slider's, popup list's or toggle's change to the target's handler, as the editor did.</summary>
	static void OnChange(Component widget, MonoBehaviour target, string method)
	{
		var d = new EventDelegate(target, method);
		if (widget is UISlider s) s.onChange.Add(d);
		else if (widget is UIPopupList p) p.onChange.Add(d);
		else ((UIToggle)widget).onChange.Add(d);
	}

	/// <summary>
	/// An object by name, inactive ones too; "a/b" means an object b below an object a. Screens come
	/// first, then the shown screens' objects, then other active ones, then inactive ones; prefabs never.
	/// </summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		IEnumerable<GameObject> all = Resources.FindObjectsOfTypeAll(typeof(GameObject)).Cast<GameObject>()
			.Where(g => g.name == parts[parts.Length - 1] && !Under(g.transform, new[] { "Prefabs" }, 0) && Under(g.transform.parent, parts, parts.Length - 2));
		return all.OrderBy(g => Manager != null && g.transform.parent == Manager.transform ? 0 : g.activeInHierarchy ? (Shown(g) ? 1 : 2) : 3).FirstOrDefault();
	}

	static bool Under(Transform t, string[] parts, int i)
	{
		for (; i >= 0 && t != null; t = t.parent) if (t.name == parts[i]) i--;
		return i < 0;
	}

	static bool Shown(GameObject g)
	{
		pelsara_Panel p = NGUITools.FindInParents<pelsara_Panel>(g);
		return p == null || p.m_Shown;
	}
}
