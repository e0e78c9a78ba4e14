/*
 * Shows one sequencer entry (a configured frame, shell, cone or camera) either as an image button
 * or as a timeline line whose lengths scale with seconds. One of four init overloads fills the
 * data fields, wires the message senders, saves the collider's size and center, and starts in
 * image-button view. ToggleLineViewImageButtonView then switches views: entering line view calls
 * SetLineSpriteWidths, which sizes the sprites and collider from deflagrationTime and displayTime
 * times GUI_Sequencer.secondInPixel, and leaving it restores the saved collider. An init must run
 * before any toggle, because toggling reads boxCollider and the saved values. SetHighLight
 * recolors the line and toggles the info buttons, arrows and drag components.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIButtonMessageSS))]
public class GUI_ImageButtonSequencer : GUI_ImageButton
{
	/// <summary>
	/// Set by the init overloads. Frames and cones become FireCone when their frame's shellType is
	/// one of the two flame projector types. SetLineSpriteWidths handles Cam separately and reads a
	/// trigger duration only for FireCone, and SetHighLight shows the arrows only for FireCone.
	/// </summary>
	public enum ObjectType
	{
		Frame = 0x0,
		Cone = 0x1,
		Shell = 0x2,
		Cam = 0x3,
		FireCone = 0x4,
	}

	public ObjectType objectTye;

	private BoxCollider boxCollider;

	/// <summary>
	/// Captured in every init before line view can change the collider, and restored each time the
	/// button leaves line view.
	/// </summary>
	private Vector3 boxColliderSize;

	private Vector3 boxColliderCenter;

	public UISprite spriteLineDeflagrationTime;

	public UISprite spriteLineDeflagrationWhiteline;

	public UILabel spriteLineDeflagrationName;

	public UISprite spriteLineDisplayTime;

	public UILabel spriteLineDisplayName;

	public UISprite spriteArrowLeft;

	public UISprite spriteArrowRight;

	public DragDropItem_SequenceSelection_SelteRia dragDropItem;

	public GameObject ImageButtonRoot;

	public GameObject LineViewRoot;

	public GameObject CameraRoot;

	public GameObject infoButton;

	public GameObject infoButtonRound;

	public UIButtonMessageSS messager;

	public UIButtonMessageSS lineMessager;

	public UIButtonMessageSS roundMessager;

	public GameObject lineIcon;

	public UserConfiguredFrame userConfiguredFrame;

	private UserConfiguredShell _userConfiguredShell;

	private UserConfiguredCone _userConfiguredCone;

	/// <summary>
	/// A negative value means no group, so the un-highlighted display sprite takes the fixed accent
	/// color. Otherwise it picks containerColors[groupNumber % length]; for example, group 5 with 4
	/// colors uses color 1.
	/// </summary>
	public int groupNumber = -1;

	public Cam cam;

	public UserConfiguredCameraSetting userConfCam;

	/// <summary>
	/// -1 means no camera setting is assigned, and SetLineSpriteWidths then draws the camera line
	/// at minCamLineWidth.
	/// </summary>
	private int _camid = -1;

	/// <summary>
	/// Position in userConfiguredFrame.triggerChannel used by OnClick. Shell and cone labels show
	/// it 1-based. The frame overload leaves it unchanged.
	/// </summary>
	public int index;

	public int placedObjectID;

	public UITexture cameratexture;

	public UILabel cameranumber;

	public UILabel cameraname;

	public bool iscam;

	public UILabel cameraNumberLineLabel;

	public IconCreator iconCreatorLine;

	/// <summary>
	/// While this is not -1, a FireCone's displayTime is replaced by that time trigger's duration
	/// each time the line widths are computed.
	/// </summary>
	public int triggerid = -1;

	public float deflagrationTime;

	public float displayTime;

	/// <summary>
	/// Measured in seconds, like the durations, and converted to pixels through secondInPixel.
	/// </summary>
	private float minCamLineWidth = 1f;

	public bool wasDragging;

	public UserConfiguredShell userConfiguredShell
	{
		get
		{
			return _userConfiguredShell;
		}
		set
		{
			_userConfiguredShell = value;
		}
	}

	public UserConfiguredCone userConfiguredCone
	{
		get
		{
			return _userConfiguredCone;
		}
		set
		{
			_userConfiguredCone = value;
		}
	}

	public int camid
	{
		get
		{
			return _camid;
		}
		set
		{
			_camid = value;
			// Setting -1 leaves userConfCam as it was; only a real ID fetches the matching setting
			// from the level.
			if (_camid != -1)
			{
				userConfCam = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetUserConfiguratedCamSetting(_camid);
			}
		}
	}

	/// <summary>
	/// Only the press-down edge selects; the release is ignored.
	/// </summary>
	public void OnPress(bool enable)
	{
		if (enable)
		{
			OnClick();
		}
	}

	public override void OnClick()
	{
		// Out-of-range indexes, including negative ones, select nothing.
		if (index >= 0 && index < userConfiguredFrame.triggerChannel.Length)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(userConfiguredFrame.triggerChannel[index], false);
		}
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, Set_Fuze _fuze, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		// The image-button sender is disabled, so clicks go through the line and round senders,
		// which share the same target, function and message.
		base.init(_ucf, _target, _functionname, _message);
		dragDropItem.groundChangeName = "Line";
		dragDropItem.wasDragging = false;
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			objectTye = ObjectType.FireCone;
		}
		else
		{
			objectTye = ObjectType.Frame;
		}
		SetHighLight(false);
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		userConfiguredFrame = _ucf;
		frame = _frame;
		fuze = _fuze;
		// Both times come from the frame's own calculations, so the line shows its delay followed
		// by its lifetime.
		deflagrationTime = userConfiguredFrame.ClacDeflagrationTime();
		displayTime = userConfiguredFrame.CalcLifeTime();
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		buttonMessage.enabled = false;
		lineMessager.target = _target;
		lineMessager.functionName = _functionname;
		lineMessager.Message = _message;
		roundMessager.target = _target;
		roundMessager.functionName = _functionname;
		roundMessager.Message = _message;
		// Every non-camera entry starts in image-button view.
		ToggleLineViewImageButtonView(false, false);
		iconCreatorLine.parts = _frame.iconParts;
		iconCreatorLine.CreateIt(_frame);
		cameraNumberLineLabel.text = string.Empty;
		spriteLineDeflagrationName.text = userConfiguredFrame.name;
		spriteLineDisplayName.text = string.Empty;
	}

	public void init(UserConfiguredFrame _ucf, int _index, UserConfiguredShell _ucs, Set_Shell _shell, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		base.init(_shell, _target, _functionname, _message);
		dragDropItem.groundChangeName = "Line";
		dragDropItem.wasDragging = false;
		objectTye = ObjectType.Shell;
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		userConfiguredFrame = _ucf;
		userConfiguredShell = _ucs;
		setshell = _shell;
		index = _index;
		// The times come from the shell set. The labels are 1-based, so index 2 yields "<frame
		// name>: 3" and "3".
		deflagrationTime = setshell.deflagrationTime;
		displayTime = setshell.lifetime;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		buttonMessage.enabled = false;
		lineMessager.target = _target;
		lineMessager.functionName = _functionname;
		lineMessager.Message = _message;
		roundMessager.target = _target;
		roundMessager.functionName = _functionname;
		roundMessager.Message = _message;
		ToggleLineViewImageButtonView(false, false);
		iconCreatorLine.parts = _shell.iconParts;
		iconCreatorLine.CreateIt();
		cameraNumberLineLabel.text = string.Empty;
		spriteLineDeflagrationName.text = userConfiguredFrame.name + ": " + (index + 1);
		spriteLineDisplayName.text = Convert.ToString(index + 1);
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, int _index, UserConfiguredCone _ucc, Set_Cone _cone, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		base.init(_cone, _target, _functionname, _message);
		dragDropItem.groundChangeName = "Line";
		dragDropItem.wasDragging = false;
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			objectTye = ObjectType.FireCone;
		}
		else
		{
			objectTye = ObjectType.Cone;
		}
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		userConfiguredFrame = _ucf;
		userConfiguredCone = _ucc;
		cone = _cone;
		index = _index;
		// Cones have no delay, so their display sprite starts at x = 0 and the line is only the
		// cone's lifetime long.
		deflagrationTime = 0f;
		displayTime = _cone.lifetime;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		buttonMessage.enabled = false;
		lineMessager.target = _target;
		lineMessager.functionName = _functionname;
		lineMessager.Message = _message;
		roundMessager.target = _target;
		roundMessager.functionName = _functionname;
		roundMessager.Message = _message;
		ToggleLineViewImageButtonView(false, false);
		iconCreatorLine.parts = _cone.iconParts;
		iconCreatorLine.CreateIt();
		cameraNumberLineLabel.text = string.Empty;
		spriteLineDeflagrationName.text = userConfiguredFrame.name + ": " + (index + 1);
		spriteLineDisplayName.text = Convert.ToString(index + 1);
	}

	public void init(Cam _Cam, GameObject _target, int _camSettingsID = -1)
	{
		base.init(_Cam);
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		dragDropItem.wasDragging = false;
		iscam = true;

		// Assigned through the property so that userConfCam is fetched before any later width
		// calculation reads it.
		camid = _camSettingsID;

		cam = _Cam;
		dragDropItem.groundChangeName = "Camera";
		objectTye = ObjectType.Cam;
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		buttonMessage.target = _target;
		// Camera buttons always call "SetCam" with the camera ID as the message, whatever function
		// name other entries use.
		buttonMessage.functionName = "SetCam";
		buttonMessage.Message = cam.cameraID.ToString();
		cameratexture.mainTexture = cam.camViewPreview;
		cameranumber.text = "#" + cam.cameraID.ToString();
		cameraNumberLineLabel.text = cam.cameraID.ToString();
		cameraname.text = cam.name;
		spriteLineDeflagrationName.gameObject.SetActive(false);
		messager.enabled = true;
		ToggleLineViewImageButtonView(false, true);
		SetHighLight(false);
		// An empty parts array leaves the line icon with no parts.
		iconCreatorLine.parts = new IconPart[0];
		iconCreatorLine.CreateIt();
		spriteLineDeflagrationName.text = string.Empty;
		spriteLineDisplayName.text = string.Empty;
	}

	/// <summary>
	/// Line view hides both other roots. Otherwise the camera flag chooses between CameraRoot and
	/// ImageButtonRoot, and the collider goes back to its button size.
	/// </summary>
	public void ToggleLineViewImageButtonView(bool _LineView, bool _camera = false)
	{
		LineViewRoot.SetActive(_LineView);
		if (_LineView)
		{
			CameraRoot.SetActive(false);
			ImageButtonRoot.SetActive(false);
			SetLineSpriteWidths();
		}
		else
		{
			if (_camera)
			{
				CameraRoot.SetActive(true);
				ImageButtonRoot.SetActive(false);
			}
			else
			{
				CameraRoot.SetActive(false);
				ImageButtonRoot.SetActive(true);
			}
			boxCollider.size = boxColliderSize;
			boxCollider.center = boxColliderCenter;
		}
	}

	public void SetLineSpriteWidths()
	{
		float camDuration;
		if (objectTye != ObjectType.Cam)
		{
			if (objectTye == ObjectType.FireCone && triggerid != -1)
			{
				displayTime = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetTimeTrigger(triggerid).duration;
			}
			// Example: deflagrationTime 1.5, displayTime 2 and secondInPixel 100 give a 150 px
			// delay sprite at x 0 and a 200 px display sprite starting at x 150.
			spriteLineDeflagrationTime.width = Mathf.FloorToInt(deflagrationTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDisplayTime.width = Mathf.FloorToInt(displayTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero + Vector3.right * Mathf.Floor(deflagrationTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			// The collider spans both sprites, here 350 px wide with its center at 175, so its
			// left edge sits on the button's origin like the sprites.
			boxCollider.size = new Vector3(Mathf.Floor((deflagrationTime + displayTime) * SingletonComponent<GUI_Sequencer>.instance.secondInPixel), 64f, 10f);
			boxCollider.center = new Vector3(boxCollider.size.x * 0.5f, 0f, 0f);
		}
		else
		{
			camDuration = minCamLineWidth;
			if (camid != -1)
			{
				// A shorter duration is clamped and written back into the camera setting itself;
				// for example, 0.4 becomes 1 in the stored setting too.
				if (userConfCam.duration < minCamLineWidth)
				{
					camDuration = (userConfCam.duration = minCamLineWidth);
				}
				else
				{
					camDuration = userConfCam.duration;
				}
			}
			// For cameras the first sprite shows the camera duration (minCamLineWidth while no
			// setting is assigned). The second sprite and the collider stay at minCamLineWidth, so
			// only that fixed-width block responds to clicks.
			spriteLineDeflagrationTime.width = Mathf.FloorToInt(camDuration * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDisplayTime.width = Mathf.FloorToInt(minCamLineWidth * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero;
			boxCollider.size = new Vector3(spriteLineDisplayTime.width, 64f, 10f);
			boxCollider.center = new Vector3(boxCollider.size.x * 0.5f, 0f, 0f);
		}
	}

	/// <summary>
	/// Besides the base highlight, this switches line colors, shows the info buttons and hides
	/// lineIcon while highlighted, and shows the arrows only for FireCone entries.
	/// </summary>
	public override void SetHighLight(bool _status)
	{
		base.SetHighLight(_status);
		// Drag components are touched only while the line view is visible. When highlighted,
		// drag-scrolling is off, and an in-line drag item is enabled only while highlighted; a
		// drag item outside the line stays enabled.
		if (LineViewRoot && LineViewRoot.activeInHierarchy)
		{
			if (GetComponent<UIDragScrollView>())
			{
				GetComponent<UIDragScrollView>().enabled = !_status;
			}
			if (GetComponent<DragDropItem_SequenceSelection_SelteRia>())
			{
				if (GetComponent<DragDropItem_SequenceSelection_SelteRia>().inLine)
				{
					GetComponent<DragDropItem_SequenceSelection_SelteRia>().enabled = _status;
				}
				else
				{
					GetComponent<DragDropItem_SequenceSelection_SelteRia>().enabled = true;
				}
			}
		}
		if (infoButton)
		{
			infoButton.SetActive(_status);
		}
		if (infoButtonRound)
		{
			infoButtonRound.SetActive(_status);
		}
		if (lineIcon)
		{
			lineIcon.gameObject.SetActive(!_status);
		}
		if (_status)
		{
			if (spriteLineDeflagrationTime)
			{
				spriteLineDeflagrationTime.color = Color.white;
			}
			if (spriteLineDisplayTime)
			{
				spriteLineDisplayTime.color = Color.white;
			}
			if (spriteLineDeflagrationWhiteline)
			{
				spriteLineDeflagrationWhiteline.color = new Color(0.902f, 0f, 0.494f, 1f);
			}
			if (spriteLineDeflagrationName)
			{
				spriteLineDeflagrationName.color = new Color(0.902f, 0f, 0.494f, 1f);
			}
			if (objectTye == ObjectType.FireCone)
			{
				if (spriteArrowLeft)
				{
					spriteArrowLeft.gameObject.SetActive(true);
				}
				if (spriteArrowRight)
				{
					spriteArrowRight.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			// On un-highlight, the whiteline and name revert to white only when both exist.
			if (spriteLineDeflagrationWhiteline && spriteLineDeflagrationName)
			{
				spriteLineDeflagrationWhiteline.color = (spriteLineDeflagrationName.color = Color.white);
			}
			if (spriteLineDisplayTime)
			{
				if (groupNumber < 0)
				{
					// Only in the ungrouped case does the delay sprite also get the accent color;
					// grouped entries recolor just the display sprite.
					spriteLineDisplayTime.color = (spriteLineDeflagrationTime.color = new Color(0.902f, 0f, 0.494f, 1f));
				}
				else
				{
					spriteLineDisplayTime.color = SingletonComponent<GUI_Sequencer>.instance.containerColors[groupNumber % SingletonComponent<GUI_Sequencer>.instance.containerColors.Length];
				}
			}
			if (spriteArrowLeft)
			{
				spriteArrowLeft.gameObject.SetActive(false);
			}
			if (spriteArrowRight)
			{
				spriteArrowRight.gameObject.SetActive(false);
			}
		}
	}
}
