/*
 * Drives one sequencer timeline item that shows either a button view (labels and a preview sprite)
 * or a line view (a delay bar and a burn bar scaled by GUI_Sequencer.secondInPixel). One of four
 * init overloads, for a frame, shell, cone or camera, sets objectTye, the configured objects, the
 * two durations and the button message. Each overload caches the collider's prefab size and center
 * and then calls ToggleLineViewImageButtonView(false). Switching to line view runs
 * SetLineSpriteWidths, which resizes the bars, the collider and the highlight, and switching back
 * restores the cached collider. boxCollider is only fetched inside init, so an init overload must
 * run before any toggle.
 */
using UnityEngine;

[RequireComponent(typeof(UIButtonMessageSS))]
public class GUI_ImageButtonSequencerold : MonoCached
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
	/// Chooses the branches in OnClick and SetLineSpriteWidths. Frame and cone items whose frame is
	/// a flame projector become FireCone rather than Frame or Cone.
	/// </summary>
	public ObjectType objectTye;

	private BoxCollider boxCollider;

	/// <summary>
	/// Captured in init before any line-view resize, and written back whenever the item leaves line
	/// view.
	/// </summary>
	private Vector3 boxColliderSize;

	private Vector3 boxColliderCenter;

	public UISprite lineHighLight;

	public UISprite buttonHighLight;

	public UILabel labelTriggerChannel;

	public UILabel labelName;

	public UILabel labelDeflagrationHeight;

	public UILabel labelDisplayTime;

	public UISprite spritePreview;

	public UISprite spriteLineDeflagrationTime;

	public UISprite spriteLineDisplayTime;

	public UIButtonMessageSS buttonMessage;

	public GameObject[] stapleSprites;

	public UISprite spriteArrowLeft;

	public UISprite spriteArrowRight;

	public DragDropItem_SequenceSelection_SelteRia dragDropItem;

	public GameObject ImageButtonRoot;

	public GameObject LineViewRoot;

	public UserConfiguredFrame userConfiguredFrame;

	public UserConfiguredShell userConfiguredShell;

	public UserConfiguredCone userConfiguredCone;

	public Cam cam;

	public UserConfiguredCameraSetting userConfCam;

	/// <summary>
	/// -1 means no camera setting is assigned, and SetLineSpriteWidths then draws the camera at
	/// minCamLineWidth.
	/// </summary>
	public int camid = -1;

	public int index;

	public int placedObjectID;

	private Set_Frame frame;

	private Set_Shell shell;

	private Set_Cone cone;

	private Set_Fuze fuze;

	/// <summary>
	/// -1 means no time trigger. Only FireCone items read it, and then the trigger's duration
	/// replaces displayTime.
	/// </summary>
	public int triggerid = -1;

	public float deflagrationTime;

	public float displayTime;

	/// <summary>
	/// In seconds, not pixels. It is the smallest camera duration drawn or stored, and at 40 px per
	/// second it gives a 400 px bar.
	/// </summary>
	private float minCamLineWidth = 10f;

	/// <summary>
	/// Cameras and FireCones toggle their side arrows on each click. FireCones and all other items
	/// also select the trigger channel at index.
	/// </summary>
	private void OnClick()
	{
		// Frames, shells and cones use index directly into triggerChannel. The frame overload
		// never sets index, so a frame item keeps whatever value index already holds.
		if (objectTye != ObjectType.Cam && objectTye != ObjectType.FireCone)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(userConfiguredFrame.triggerChannel[index], false);
		}
		else if (objectTye == ObjectType.FireCone)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(userConfiguredFrame.triggerChannel[index], false);
			// The left arrow's state decides the toggle, and the right arrow is always set to
			// match it.
			if (spriteArrowLeft.gameObject.activeSelf)
			{
				spriteArrowLeft.gameObject.SetActive(false);
				spriteArrowRight.gameObject.SetActive(false);
			}
			else
			{
				spriteArrowLeft.gameObject.SetActive(true);
				spriteArrowRight.gameObject.SetActive(true);
			}
		}
		else
		{
			if (objectTye == ObjectType.Cam)
			{
				if (spriteArrowLeft.gameObject.activeSelf)
				{
					spriteArrowLeft.gameObject.SetActive(false);
					spriteArrowRight.gameObject.SetActive(false);
				}
				else
				{
					spriteArrowLeft.gameObject.SetActive(true);
					spriteArrowRight.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// SetHighLight runs first and touches both highlight sprites, so they must be assigned. The
	/// channel label reads triggerChannel[0], so the frame needs at least one channel.
	/// </summary>
	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, Set_Fuze _fuze, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		dragDropItem.groundChangeName = "Line";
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
		deflagrationTime = userConfiguredFrame.ClacDeflagrationTime();
		// Frames always show the first trigger channel. Shells and cones show the channel at their
		// own index.
		labelTriggerChannel.text = userConfiguredFrame.triggerChannel[0].ToString();
		// Frames and shells get a fixed 5 second burn time here; only cones use their lifetime.
		displayTime = 5f;
		labelName.text = userConfiguredFrame.name;
		labelDeflagrationHeight.text = deflagrationTime.ToString();
		labelDisplayTime.text = displayTime.ToString();
		spritePreview.spriteName = frame.guiAtlasSpriteName;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		SetStaple(false);
		ToggleLineViewImageButtonView(false);
	}

	/// <summary>
	/// _index picks the trigger channel both for the label here and for later clicks. The name
	/// label shows the shell name above the frame name.
	/// </summary>
	public void init(UserConfiguredFrame _ucf, int _index, UserConfiguredShell _ucs, Set_Shell _shell, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		dragDropItem.groundChangeName = "Line";
		objectTye = ObjectType.Shell;
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		userConfiguredFrame = _ucf;
		userConfiguredShell = _ucs;
		shell = _shell;
		index = _index;
		deflagrationTime = shell.deflagrationTime;
		labelTriggerChannel.text = userConfiguredFrame.triggerChannel[_index].ToString();
		displayTime = 5f;
		labelName.text = shell.name + "\n" + userConfiguredFrame.name;
		labelDeflagrationHeight.text = deflagrationTime.ToString();
		labelDisplayTime.text = displayTime.ToString();
		spritePreview.spriteName = shell.guiAtlasSpriteName;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		SetStaple(false);
		ToggleLineViewImageButtonView(false);
	}

	/// <summary>
	/// _frame is read only to choose between FireCone and Cone. The cone's own lifetime supplies
	/// the burn time.
	/// </summary>
	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, int _index, UserConfiguredCone _ucc, Set_Cone _cone, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		dragDropItem.groundChangeName = "Line";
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
		// With no delay the delay bar is 0 px wide and the burn bar starts at x = 0.
		deflagrationTime = 0f;
		labelTriggerChannel.text = userConfiguredFrame.triggerChannel[_index].ToString();
		displayTime = _cone.lifetime;
		labelName.text = cone.name + "\n" + userConfiguredFrame.name;
		labelDeflagrationHeight.text = deflagrationTime.ToString();
		labelDisplayTime.text = displayTime.ToString();
		spritePreview.spriteName = cone.guiAtlasSpriteName;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		SetStaple(false);
		ToggleLineViewImageButtonView(false);
	}

	/// <summary>
	/// No button message or index is set here, so a camera click only toggles the arrows and never
	/// selects a trigger.
	/// </summary>
	public void init(Cam _Cam, int _camSettingsID = -1)
	{
		// The camera setting is loaded only for an id other than -1. Otherwise userConfCam keeps
		// whatever it held before.
		camid = _camSettingsID;
		cam = _Cam;

		if (camid != -1)
		{
			userConfCam = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetUserConfiguratedCamSetting(camid);
		}

		dragDropItem.groundChangeName = "Camera";
		objectTye = ObjectType.Cam;
		boxCollider = GetComponent<BoxCollider>();
		boxColliderSize = boxCollider.size;
		boxColliderCenter = boxCollider.center;
		spriteArrowLeft.gameObject.SetActive(false);
		spriteArrowRight.gameObject.SetActive(false);
		SetStaple(false);
		ToggleLineViewImageButtonView(false);
		labelName.text = _Cam.name;
		SetHighLight(false);
	}

	/// <summary>
	/// Selection state is shown only by enabling or disabling the two highlight sprites. No colors
	/// or drag settings change.
	/// </summary>
	public void SetHighLight(bool _status)
	{
		buttonHighLight.enabled = _status;
		lineHighLight.enabled = _status;
	}

	/// <summary>
	/// Shows or hides every staple sprite together. An empty array does nothing.
	/// </summary>
	public void SetStaple(bool _Status)
	{
		foreach (GameObject staple in stapleSprites)
		{
			staple.SetActive(_Status);
		}
	}

	public void ToggleLineViewImageButtonView(bool _LineView)
	{
		LineViewRoot.SetActive(_LineView);
		// Button and line roots are always opposite. Cameras use the same image button root, since
		// this version has no camera root.
		ImageButtonRoot.SetActive(!_LineView);
		if (_LineView)
		{
			// The widths come from the durations set in init, plus the trigger or camera setting
			// looked up at this point.
			SetLineSpriteWidths();
		}
		else
		{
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
			// The seconds are scaled before the cast to int, so 1.5 s at 40 px per second gives 60
			// px, as the position and collider below use.
			spriteLineDeflagrationTime.width = (int)(deflagrationTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			// With 3 s of burn at 40 px per second the bar is 120 px wide, and it starts at x = 60
			// after a 1.5 s delay.
			spriteLineDisplayTime.width = (int)(displayTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero + Vector3.right * deflagrationTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel;
			// The width is not rounded. 1.5 s plus 3 s at 40 px per second gives a 180 px collider
			// centered at 90, so it spans 0..180 from the item's left edge.
			boxCollider.size = new Vector3((deflagrationTime + displayTime) * SingletonComponent<GUI_Sequencer>.instance.secondInPixel, 64f, 10f);
			boxCollider.center = new Vector3(boxCollider.size.x * 0.5f, 0f, 0f);
			// The highlight sprite is stretched to the collider so that it outlines the whole bar.
			lineHighLight.width = (int)boxCollider.size.x;
			lineHighLight.height = (int)boxCollider.size.y;
			lineHighLight.cachedTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			// Cameras draw their duration, clamped to at least minCamLineWidth (10 s), as the
			// display bar, with no delay bar.
			camDuration = minCamLineWidth;
			if (camid != -1)
			{
				if (userConfCam.duration < minCamLineWidth)
				{
					Debug.Log("userConfCam.duration < minCamLineWidth");
					// The clamped value is stored back into the camera setting.
					camDuration = (userConfCam.duration = minCamLineWidth);
				}
				else
				{
					camDuration = userConfCam.duration;
				}
			}
			// The delay bar is collapsed to zero width, so a camera shows a single bar starting at
			// x = 0.
			spriteLineDeflagrationTime.width = 0;
			// A 12 s camera duration at 40 px per second draws 480 px. A 4 s duration has already
			// been raised to 10 s above, so it draws 400 px.
			spriteLineDisplayTime.width = (int)(camDuration * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero;
			// The collider spans the drawn duration, so the whole bar can be clicked and dragged.
			boxCollider.size = new Vector3(camDuration * SingletonComponent<GUI_Sequencer>.instance.secondInPixel, 64f, 10f);
			boxCollider.center = new Vector3(boxCollider.size.x * 0.5f, 0f, 0f);
			lineHighLight.width = (int)boxCollider.size.x;
			lineHighLight.height = (int)boxCollider.size.y;
			lineHighLight.cachedTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}
}
