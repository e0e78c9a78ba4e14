using System;
using UnityEngine;

/// <summary>
/// Each timeline item has two views: a button view (image or camera preview) and a line view, a bar
/// scaled by GUI_Sequencer.secondInPixel. The bar is the ignition delay followed by the burn time.
/// </summary>
[RequireComponent(typeof(UIButtonMessageSS))]
public class GUI_ImageButtonSequencer : GUI_ImageButton
{
	public enum ObjectType
	{
		Frame = 0x0,
		Cone = 0x1,
		Shell = 0x2,
		Cam = 0x3,
		FireCone = 0x4,
	}

	/// <summary>
	/// Set by whichever init overload ran. Flame projector frames and cones become FireCone, whose
	/// bar length comes from the time trigger instead.
	/// </summary>
	public ObjectType objectTye;

	private BoxCollider boxCollider;

	/// <summary>
	/// The prefab's button-view collider is cached in init. Leaving line view restores it, because
	/// SetLineSpriteWidths resizes the collider to the bar.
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

	public int groupNumber = -1;

	public Cam cam;

	public UserConfiguredCameraSetting userConfCam;

	private int _camid = -1;

	public int index;

	public int placedObjectID;

	public UITexture cameratexture;

	public UILabel cameranumber;

	public UILabel cameraname;

	public bool iscam;

	public UILabel cameraNumberLineLabel;

	public IconCreator iconCreatorLine;

	public int triggerid = -1;

	public float deflagrationTime;

	public float displayTime;

	/// <summary>
	/// In seconds. It is the floor for a camera duration and the fixed length of the camera's
	/// display bar.
	/// </summary>
	private float minCamLineWidth = 1f;

	public bool wasDragging;

	public UserConfiguredShell userConfiguredShell
	{
		get
		{
			return this._userConfiguredShell;
		}
		set
		{
			this._userConfiguredShell = value;
		}
	}

	public UserConfiguredCone userConfiguredCone
	{
		get
		{
			return this._userConfiguredCone;
		}
		set
		{
			this._userConfiguredCone = value;
		}
	}

	/// <summary>
	/// A camid other than -1 also loads the matching camera setting, so userConfCam always follows
	/// the id. Setting -1 leaves the previous userConfCam in place.
	/// </summary>
	public int camid
	{
		get
		{
			return this._camid;
		}
		set
		{
			this._camid = value;
			if (this._camid != -1)
			{
				this.userConfCam = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetUserConfiguratedCamSetting(this._camid);
			}
		}
	}

	/// <summary>
	/// Selection happens on press-down, not on release.
	/// </summary>
	public void OnPress(bool enable)
	{
		if (enable)
		{
			this.OnClick();
		}
	}

	public override void OnClick()
	{
		// Cameras and frames can keep an index outside the trigger channel array, so they are
		// checked here instead of throwing.
		if (this.index >= 0 && this.index < this.userConfiguredFrame.triggerChannel.Length)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(this.userConfiguredFrame.triggerChannel[this.index], false);
		}
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, Set_Fuze _fuze, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		base.init(_ucf, _target, _functionname, _message);
		this.dragDropItem.groundChangeName = "Line";
		this.dragDropItem.wasDragging = false;
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			this.objectTye = GUI_ImageButtonSequencer.ObjectType.FireCone;
		}
		else
		{
			this.objectTye = GUI_ImageButtonSequencer.ObjectType.Frame;
		}
		this.SetHighLight(false);
		// The collider's prefab size and center are captured before any line view resizes them.
		// ToggleLineViewImageButtonView(false) restores these values.
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.userConfiguredFrame = _ucf;
		this.frame = _frame;
		this.fuze = _fuze;
		this.deflagrationTime = this.userConfiguredFrame.ClacDeflagrationTime();
		this.displayTime = this.userConfiguredFrame.CalcLifeTime();
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		// Item buttons start with their message disabled. Only the camera init enables a messager.
		this.buttonMessage.enabled = false;
		this.lineMessager.target = _target;
		this.lineMessager.functionName = _functionname;
		this.lineMessager.Message = _message;
		this.roundMessager.target = _target;
		this.roundMessager.functionName = _functionname;
		this.roundMessager.Message = _message;
		this.ToggleLineViewImageButtonView(false, false);
		// Only the frame overload passes the frame into CreateIt; shells and cones build from
		// parts alone.
		this.iconCreatorLine.parts = _frame.iconParts;
		this.iconCreatorLine.CreateIt(_frame);
		this.cameraNumberLineLabel.text = string.Empty;
		this.spriteLineDeflagrationName.text = this.userConfiguredFrame.name;
		this.spriteLineDisplayName.text = string.Empty;
	}

	public void init(UserConfiguredFrame _ucf, int _index, UserConfiguredShell _ucs, Set_Shell _shell, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		base.init(_shell, _target, _functionname, _message);
		this.dragDropItem.groundChangeName = "Line";
		this.dragDropItem.wasDragging = false;
		this.objectTye = GUI_ImageButtonSequencer.ObjectType.Shell;
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.userConfiguredFrame = _ucf;
		this.userConfiguredShell = _ucs;
		this.setshell = _shell;
		this.index = _index;
		this.deflagrationTime = this.setshell.deflagrationTime;
		this.displayTime = this.setshell.lifetime;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		this.buttonMessage.enabled = false;
		this.lineMessager.target = _target;
		this.lineMessager.functionName = _functionname;
		this.lineMessager.Message = _message;
		this.roundMessager.target = _target;
		this.roundMessager.functionName = _functionname;
		this.roundMessager.Message = _message;
		this.ToggleLineViewImageButtonView(false, false);
		this.iconCreatorLine.parts = _shell.iconParts;
		this.iconCreatorLine.CreateIt();
		this.cameraNumberLineLabel.text = string.Empty;
		// The index is zero-based, so the label shows it plus one: index 0 reads "Name: 1".
		this.spriteLineDeflagrationName.text = this.userConfiguredFrame.name + ": " + (this.index + 1);
		this.spriteLineDisplayName.text = Convert.ToString(this.index + 1);
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, int _index, UserConfiguredCone _ucc, Set_Cone _cone, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		base.init(_cone, _target, _functionname, _message);
		this.dragDropItem.groundChangeName = "Line";
		this.dragDropItem.wasDragging = false;
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			this.objectTye = GUI_ImageButtonSequencer.ObjectType.FireCone;
		}
		else
		{
			this.objectTye = GUI_ImageButtonSequencer.ObjectType.Cone;
		}
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.userConfiguredFrame = _ucf;
		this.userConfiguredCone = _ucc;
		this.cone = _cone;
		this.index = _index;
		// Cones have no ignition delay, so the bar is all burn time and starts at x = 0.
		this.deflagrationTime = 0f;
		this.displayTime = _cone.lifetime;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		this.buttonMessage.enabled = false;
		this.lineMessager.target = _target;
		this.lineMessager.functionName = _functionname;
		this.lineMessager.Message = _message;
		this.roundMessager.target = _target;
		this.roundMessager.functionName = _functionname;
		this.roundMessager.Message = _message;
		this.ToggleLineViewImageButtonView(false, false);
		this.iconCreatorLine.parts = _cone.iconParts;
		this.iconCreatorLine.CreateIt();
		this.cameraNumberLineLabel.text = string.Empty;
		this.spriteLineDeflagrationName.text = this.userConfiguredFrame.name + ": " + (this.index + 1);
		this.spriteLineDisplayName.text = Convert.ToString(this.index + 1);
	}

	public void init(Cam _Cam, GameObject _target, int _camSettingsID = -1)
	{
		// Camera items reuse the same prefab. The id is set through the property so that
		// userConfCam is loaded before any width is computed.
		base.init(_Cam);
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.dragDropItem.wasDragging = false;
		this.iscam = true;

		this.camid = _camSettingsID;

		this.cam = _Cam;
		this.dragDropItem.groundChangeName = "Camera";
		this.objectTye = GUI_ImageButtonSequencer.ObjectType.Cam;
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = "SetCam";
		this.buttonMessage.Message = this.cam.cameraID.ToString();
		this.cameratexture.mainTexture = this.cam.camViewPreview;
		this.cameranumber.text = "#" + this.cam.cameraID.ToString();
		this.cameraNumberLineLabel.text = this.cam.cameraID.ToString();
		this.cameraname.text = this.cam.name;
		this.spriteLineDeflagrationName.gameObject.SetActive(false);
		this.messager.enabled = true;
		// A camera opens in button view with the camera preview root shown instead of the image
		// button root.
		this.ToggleLineViewImageButtonView(false, true);
		this.SetHighLight(false);
		// An empty parts array clears any icon left over from a previous use of this object.
		this.iconCreatorLine.parts = new IconPart[0];
		this.iconCreatorLine.CreateIt();
		this.spriteLineDeflagrationName.text = string.Empty;
		this.spriteLineDisplayName.text = string.Empty;
	}

	/// <summary>
	/// Only one root is active at a time. Line view sizes the collider to the bar; button view puts
	/// back the collider captured in init.
	/// </summary>
	public void ToggleLineViewImageButtonView(bool _LineView, bool _camera = false)
	{
		this.LineViewRoot.SetActive(_LineView);
		if (_LineView)
		{
			this.CameraRoot.SetActive(false);
			this.ImageButtonRoot.SetActive(false);
			this.SetLineSpriteWidths();
		}
		else
		{
			if (_camera)
			{
				this.CameraRoot.SetActive(true);
				this.ImageButtonRoot.SetActive(false);
			}
			else
			{
				this.CameraRoot.SetActive(false);
				this.ImageButtonRoot.SetActive(true);
			}
			this.boxCollider.size = this.boxColliderSize;
			this.boxCollider.center = this.boxColliderCenter;
		}
	}

	/// <summary>
	/// Converts seconds to pixels, rounding down. With delay 1.5 s, burn 3 s and secondInPixel 40,
	/// the delay sprite is 60 px. The burn sprite is 120 px and starts at x = 60. The collider is
	/// 180 px wide with its center at 90, so it spans 0..180 from the item's left edge.
	/// </summary>
	public void SetLineSpriteWidths()
	{
		float num;
		if (this.objectTye != GUI_ImageButtonSequencer.ObjectType.Cam)
		{
			if (this.objectTye == GUI_ImageButtonSequencer.ObjectType.FireCone && this.triggerid != -1)
			{
				// A FireCone burns for as long as its time trigger lasts, so an assigned trigger
				// overrides the lifetime from init.
				this.displayTime = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetTimeTrigger(this.triggerid).duration;
			}
			this.spriteLineDeflagrationTime.width = Mathf.FloorToInt(this.deflagrationTime * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDisplayTime.width = Mathf.FloorToInt(this.displayTime * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			this.spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero + Vector3.right * Mathf.Floor(this.deflagrationTime * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.boxCollider.size = new Vector3(Mathf.Floor((this.deflagrationTime + this.displayTime) * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel), 64f, 10f);
			this.boxCollider.center = new Vector3(this.boxCollider.size.x * 0.5f, 0f, 0f);
		}
		else
		{
			num = this.minCamLineWidth;
			if (this.camid != -1)
			{
				if (this.userConfCam.duration < this.minCamLineWidth)
				{
					// A short duration is written back into the camera setting, not only used for
					// drawing. For example, 0.4 s is stored as 1 s.
					num = (this.userConfCam.duration = this.minCamLineWidth);
				}
				else
				{
					num = this.userConfCam.duration;
				}
			}
			// For cameras the first sprite shows the camera duration (minCamLineWidth while no
			// setting is assigned). The second sprite and the collider stay at minCamLineWidth, so
			// only that fixed-width block responds to clicks.
			this.spriteLineDeflagrationTime.width = Mathf.FloorToInt(num * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDisplayTime.width = Mathf.FloorToInt(this.minCamLineWidth * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			this.spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero;
			this.boxCollider.size = new Vector3((float)this.spriteLineDisplayTime.width, 64f, 10f);
			this.boxCollider.center = new Vector3(this.boxCollider.size.x * 0.5f, 0f, 0f);
		}
	}

	/// <summary>
	/// Selecting an item turns off scroll dragging on it so that a drag moves the item. An item
	/// already on a line can only be dragged while selected; one not on a line can always be
	/// dragged.
	/// </summary>
	public override void SetHighLight(bool _status)
	{
		base.SetHighLight(_status);
		if (LineViewRoot && this.LineViewRoot.activeInHierarchy)
		{
			if (base.GetComponent<UIDragScrollView>())
			{
				base.GetComponent<UIDragScrollView>().enabled = !_status;
			}
			if (base.GetComponent<DragDropItem_SequenceSelection_SelteRia>())
			{
				if (base.GetComponent<DragDropItem_SequenceSelection_SelteRia>().inLine)
				{
					base.GetComponent<DragDropItem_SequenceSelection_SelteRia>().enabled = _status;
				}
				else
				{
					base.GetComponent<DragDropItem_SequenceSelection_SelteRia>().enabled = true;
				}
			}
		}
		if (this.infoButton)
		{
			this.infoButton.SetActive(_status);
		}
		if (this.infoButtonRound)
		{
			this.infoButtonRound.SetActive(_status);
		}
		if (this.lineIcon)
		{
			// The line icon and the info buttons swap places: the icon shows only when the item is
			// not selected.
			this.lineIcon.gameObject.SetActive(!_status);
		}
		if (_status)
		{
			if (this.spriteLineDeflagrationTime)
			{
				this.spriteLineDeflagrationTime.color = Color.white;
			}
			if (this.spriteLineDisplayTime)
			{
				this.spriteLineDisplayTime.color = Color.white;
			}
			if (this.spriteLineDeflagrationWhiteline)
			{
				// When selected, the colors swap: the bars turn white and the outline and name
				// take the accent color that unselected bars use.
				this.spriteLineDeflagrationWhiteline.color = new Color(0.902f, 0f, 0.494f, 1f);
			}
			if (this.spriteLineDeflagrationName)
			{
				this.spriteLineDeflagrationName.color = new Color(0.902f, 0f, 0.494f, 1f);
			}
			// Only FireCones show the side arrows, and only while selected.
			if (this.objectTye == GUI_ImageButtonSequencer.ObjectType.FireCone)
			{
				if (this.spriteArrowLeft)
				{
					this.spriteArrowLeft.gameObject.SetActive(true);
				}
				if (this.spriteArrowRight)
				{
					this.spriteArrowRight.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if (this.spriteLineDeflagrationWhiteline && this.spriteLineDeflagrationName)
			{
				this.spriteLineDeflagrationWhiteline.color = (this.spriteLineDeflagrationName.color = Color.white);
			}
			if (this.spriteLineDisplayTime)
			{
				if (this.groupNumber < 0)
				{
					// Ungrouped items use the accent color on both bars. Grouped items take only
					// the display bar from the palette, and the delay bar keeps its previous
					// color.
					this.spriteLineDisplayTime.color = (this.spriteLineDeflagrationTime.color = new Color(0.902f, 0f, 0.494f, 1f));
				}
				else
				{
					// Palette colors repeat by group number modulo the palette size: group 5 with
					// 4 colors uses color 1.
					this.spriteLineDisplayTime.color = SingletonComponent<GUI_Sequencer>.instance.containerColors[this.groupNumber % SingletonComponent<GUI_Sequencer>.instance.containerColors.Length];
				}
			}
			if (this.spriteArrowLeft)
			{
				this.spriteArrowLeft.gameObject.SetActive(false);
			}
			if (this.spriteArrowRight)
			{
				this.spriteArrowRight.gameObject.SetActive(false);
			}
		}
	}
}
