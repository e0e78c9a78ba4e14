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

	public ObjectType objectTye;

	private BoxCollider boxCollider;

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

	public int camid = -1;

	public int index;

	public int placedObjectID;

	private Set_Frame frame;

	private Set_Shell shell;

	private Set_Cone cone;

	private Set_Fuze fuze;

	public int triggerid = -1;

	public float deflagrationTime;

	public float displayTime;

	private float minCamLineWidth = 10f;

	/// <summary>
	/// Cameras and FireCones toggle their side arrows on each click. FireCones and all other items
	/// also select the trigger channel at index.
	/// </summary>
	private void OnClick()
	{
		if (this.objectTye != GUI_ImageButtonSequencerold.ObjectType.Cam && this.objectTye != GUI_ImageButtonSequencerold.ObjectType.FireCone)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(this.userConfiguredFrame.triggerChannel[this.index], false);
		}
		else if (this.objectTye == GUI_ImageButtonSequencerold.ObjectType.FireCone)
		{
			SingletonComponent<GUI_Sequencer>.instance.SelectTrigger(this.userConfiguredFrame.triggerChannel[this.index], false);
			if (this.spriteArrowLeft.gameObject.activeSelf)
			{
				this.spriteArrowLeft.gameObject.SetActive(false);
				this.spriteArrowRight.gameObject.SetActive(false);
			}
			else
			{
				this.spriteArrowLeft.gameObject.SetActive(true);
				this.spriteArrowRight.gameObject.SetActive(true);
			}
		}
		else
		{
			if (this.objectTye == GUI_ImageButtonSequencerold.ObjectType.Cam)
			{
				if (this.spriteArrowLeft.gameObject.activeSelf)
				{
					this.spriteArrowLeft.gameObject.SetActive(false);
					this.spriteArrowRight.gameObject.SetActive(false);
				}
				else
				{
					this.spriteArrowLeft.gameObject.SetActive(true);
					this.spriteArrowRight.gameObject.SetActive(true);
				}
			}
		}
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, Set_Fuze _fuze, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		this.dragDropItem.groundChangeName = "Line";
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			this.objectTye = GUI_ImageButtonSequencerold.ObjectType.FireCone;
		}
		else
		{
			this.objectTye = GUI_ImageButtonSequencerold.ObjectType.Frame;
		}
		this.SetHighLight(false);
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.userConfiguredFrame = _ucf;
		this.frame = _frame;
		this.fuze = _fuze;
		this.deflagrationTime = this.userConfiguredFrame.ClacDeflagrationTime();
		// Frames always show the first trigger channel. Shells and cones show the channel at their
		// own index.
		this.labelTriggerChannel.text = this.userConfiguredFrame.triggerChannel[0].ToString();
		// Frames and shells get a fixed 5 second burn time here; only cones use their lifetime.
		this.displayTime = 5f;
		this.labelName.text = this.userConfiguredFrame.name;
		this.labelDeflagrationHeight.text = this.deflagrationTime.ToString();
		this.labelDisplayTime.text = this.displayTime.ToString();
		this.spritePreview.spriteName = this.frame.guiAtlasSpriteName;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		this.SetStaple(false);
		this.ToggleLineViewImageButtonView(false);
	}

	public void init(UserConfiguredFrame _ucf, int _index, UserConfiguredShell _ucs, Set_Shell _shell, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		this.dragDropItem.groundChangeName = "Line";
		this.objectTye = GUI_ImageButtonSequencerold.ObjectType.Shell;
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.userConfiguredFrame = _ucf;
		this.userConfiguredShell = _ucs;
		this.shell = _shell;
		this.index = _index;
		this.deflagrationTime = this.shell.deflagrationTime;
		this.labelTriggerChannel.text = this.userConfiguredFrame.triggerChannel[_index].ToString();
		this.displayTime = 5f;
		this.labelName.text = this.shell.name + "\n" + this.userConfiguredFrame.name;
		this.labelDeflagrationHeight.text = this.deflagrationTime.ToString();
		this.labelDisplayTime.text = this.displayTime.ToString();
		this.spritePreview.spriteName = this.shell.guiAtlasSpriteName;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		this.SetStaple(false);
		this.ToggleLineViewImageButtonView(false);
	}

	public void init(UserConfiguredFrame _ucf, Set_Frame _frame, int _index, UserConfiguredCone _ucc, Set_Cone _cone, GameObject _target, string _functionname, string _message, int _placedObjectID)
	{
		this.dragDropItem.groundChangeName = "Line";
		if (_frame.shellType == Set_EffectType.flameprojector || _frame.shellType == Set_EffectType.flameprojectorHeight)
		{
			this.objectTye = GUI_ImageButtonSequencerold.ObjectType.FireCone;
		}
		else
		{
			this.objectTye = GUI_ImageButtonSequencerold.ObjectType.Cone;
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
		this.deflagrationTime = 0f;
		this.labelTriggerChannel.text = this.userConfiguredFrame.triggerChannel[_index].ToString();
		this.displayTime = _cone.lifetime;
		this.labelName.text = this.cone.name + "\n" + this.userConfiguredFrame.name;
		this.labelDeflagrationHeight.text = this.deflagrationTime.ToString();
		this.labelDisplayTime.text = this.displayTime.ToString();
		this.spritePreview.spriteName = this.cone.guiAtlasSpriteName;
		this.buttonMessage.target = _target;
		this.buttonMessage.functionName = _functionname;
		this.buttonMessage.Message = _message;
		this.SetStaple(false);
		this.ToggleLineViewImageButtonView(false);
	}

	public void init(Cam _Cam, int _camSettingsID = -1)
	{
		// The camera setting is loaded only for an id other than -1. Otherwise userConfCam keeps
		// whatever it held before.
		this.camid = _camSettingsID;
		this.cam = _Cam;

		if (this.camid != -1)
		{
			this.userConfCam = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetUserConfiguratedCamSetting(this.camid);
		}

		this.dragDropItem.groundChangeName = "Camera";
		this.objectTye = GUI_ImageButtonSequencerold.ObjectType.Cam;
		this.boxCollider = base.GetComponent<BoxCollider>();
		this.boxColliderSize = this.boxCollider.size;
		this.boxColliderCenter = this.boxCollider.center;
		this.spriteArrowLeft.gameObject.SetActive(false);
		this.spriteArrowRight.gameObject.SetActive(false);
		this.SetStaple(false);
		this.ToggleLineViewImageButtonView(false);
		this.labelName.text = _Cam.name;
		this.SetHighLight(false);
	}

	public void SetHighLight(bool _status)
	{
		this.buttonHighLight.enabled = _status;
		this.lineHighLight.enabled = _status;
	}

	/// <summary>
	/// Shows or hides every staple sprite together. An empty array does nothing.
	/// </summary>
	public void SetStaple(bool _Status)
	{
		GameObject[] array = this.stapleSprites;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(_Status);
		}
	}

	public void ToggleLineViewImageButtonView(bool _LineView)
	{
		this.LineViewRoot.SetActive(_LineView);
		// Button and line roots are always opposite. Cameras use the same image button root, since
		// this version has no camera root.
		this.ImageButtonRoot.SetActive(!_LineView);
		if (_LineView)
		{
			this.SetLineSpriteWidths();
		}
		else
		{
			this.boxCollider.size = this.boxColliderSize;
			this.boxCollider.center = this.boxColliderCenter;
		}
	}

	public void SetLineSpriteWidths()
	{
		float num;
		if (this.objectTye != GUI_ImageButtonSequencerold.ObjectType.Cam)
		{
			if (this.objectTye == GUI_ImageButtonSequencerold.ObjectType.FireCone && this.triggerid != -1)
			{
				this.displayTime = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetTimeTrigger(this.triggerid).duration;
			}
			// The seconds are scaled before the cast to int, so 1.5 s at 40 px per second gives 60
			// px, as the position and collider below use.
			this.spriteLineDeflagrationTime.width = (int)(this.deflagrationTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDisplayTime.width = (int)(this.displayTime * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			this.spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero + Vector3.right * this.deflagrationTime * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel;
			this.boxCollider.size = new Vector3((this.deflagrationTime + this.displayTime) * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel, 64f, 10f);
			this.boxCollider.center = new Vector3(this.boxCollider.size.x * 0.5f, 0f, 0f);
			// The highlight sprite is stretched to the collider so that it outlines the whole bar.
			this.lineHighLight.width = (int)this.boxCollider.size.x;
			this.lineHighLight.height = (int)this.boxCollider.size.y;
			this.lineHighLight.cachedTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else
		{
			// Cameras draw their duration, clamped to at least minCamLineWidth (10 s), as the
			// display bar, with no delay bar.
			num = this.minCamLineWidth;
			if (this.camid != -1)
			{
				if (this.userConfCam.duration < this.minCamLineWidth)
				{
					Debug.Log("userConfCam.duration < minCamLineWidth");
					// The clamped value is stored back into the camera setting.
					num = (this.userConfCam.duration = this.minCamLineWidth);
				}
				else
				{
					num = this.userConfCam.duration;
				}
			}
			this.spriteLineDeflagrationTime.width = 0;
			this.spriteLineDisplayTime.width = (int)(num * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
			this.spriteLineDeflagrationTime.cachedTransform.localPosition = Vector3.zero;
			this.spriteLineDisplayTime.cachedTransform.localPosition = Vector3.zero;
			// The collider spans the drawn duration, so the whole bar can be clicked and dragged.
			this.boxCollider.size = new Vector3(num * (float)SingletonComponent<GUI_Sequencer>.instance.secondInPixel, 64f, 10f);
			this.boxCollider.center = new Vector3(this.boxCollider.size.x * 0.5f, 0f, 0f);
			this.lineHighLight.width = (int)this.boxCollider.size.x;
			this.lineHighLight.height = (int)this.boxCollider.size.y;
			this.lineHighLight.cachedTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
	}
}
