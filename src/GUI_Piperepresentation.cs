/*
 * Holds one pipe slot of a user-configured frame and records what is assigned to it in
 * UserConfigured. Init must run first, because it stores the frame and pipe index that DefineColor
 * and DefinePipe read. DefinePipe stores a cone for pipe and flame-projector frames and a shell
 * for the others, and keeps the entry's id in slotOccupied so that a later call deletes it and
 * clears the slot's children.
 */
using UnityEngine;

public class GUI_Piperepresentation : MonoCached {

	public int userConfiguredFrameID;
	public int pipeIndex;
	public UserConfiguredFrame userConfiguredFrame;
	public UISprite sprite;
	public UISprite fuzeLineSprite;
	public UISprite fuzeLineAngularSprite;
	public GameObject back;

	public bool gotObject = false;

	private int slotOccupied = -1;

	/// <summary>
	/// oval raises the sprite height by 15% with truncation, so 100 becomes 115 and 87 becomes 100.
	/// </summary>
	public void Init (int _userConfiguredFrameID, int _pipeIndex, bool oval = false) {
		userConfiguredFrameID = _userConfiguredFrameID;
		pipeIndex = _pipeIndex;
		userConfiguredFrame = UserConfigured.instance.GetFrame(userConfiguredFrameID);

		if (oval) {
			sprite.height = (int)(sprite.height * 1.15f);
		}

		SetFuzeLines(false,false);
	}

	/// <summary>
	/// At most one fuze line is shown: the straight one when not angular, the angular one when
	/// angular, and neither when inactive. The angular line is tilted 14 degrees about z, or -14
	/// when mirrored.
	/// </summary>
	public void SetFuzeLines(bool active, bool angular, bool mirror = false) {

		if (fuzeLineSprite != null)
			fuzeLineSprite.enabled = !angular && active;

		if (fuzeLineAngularSprite != null)
			fuzeLineAngularSprite.enabled = angular && active;

		if (fuzeLineAngularSprite && angular) {
			if (mirror)
				fuzeLineAngularSprite.cachedTransform.localRotation = Quaternion.Euler(new Vector3(1f,1f,-14f));
			else
				fuzeLineAngularSprite.cachedTransform.localRotation = Quaternion.Euler(new Vector3(1f,1f,14f));

		}

	}

	public void DefineColor(string _message) {
		DefineColor (_message,false);
	}
	/// <summary>
	/// _message must be a numeric colour id or int.Parse throws, and any earlier slot children are
	/// removed first.
	/// </summary>
	public void DefineColor(string _message, bool existing) {
		Set_Frame frame = Settings.instance.GetFrame(userConfiguredFrame.frameID);
		if (slotOccupied != -1) {
			DeleteChilds();
		}

		int colorID = int.Parse(_message);

		userConfiguredFrame.projectorColorIDOverride = colorID;
}

	public void DefinePipe(string _message) {
		DefinePipe (_message, false);
	}
	/// <summary>
	/// When existing is true, a saved entry is restored: _message is passed to GetCone or GetShell
	/// and the slot is marked filled with back hidden. Otherwise a new entry is added, and its
	/// returned id goes into both slotOccupied and the frame's array at pipeIndex.
	/// </summary>
	public void DefinePipe(string _message, bool existing) {
        
		Set_Frame frame = Settings.instance.GetFrame(userConfiguredFrame.frameID);
		if ((frame.shellType == Set_EffectType.pipe) || frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight ) {
			if (slotOccupied != -1) {
				UserConfigured.instance.DeleteCustomCone(slotOccupied);
				DeleteChilds();
			}

			int coneID = int.Parse(_message);
			UserConfiguredCone newUserConfiguredCone;
			if (!existing) {
				newUserConfiguredCone = new UserConfiguredCone();
				newUserConfiguredCone.coneID = coneID;
				slotOccupied = userConfiguredFrame.populatedPipeUserConfiguredConeID[pipeIndex] = UserConfigured.instance.AddUserConfiguredCone(newUserConfiguredCone);
			}
			else {
				gotObject = true;
				back.SetActive(false);
				newUserConfiguredCone = UserConfigured.instance.GetCone(coneID);
				slotOccupied = newUserConfiguredCone.userConfiguredConeID;
			}

		}
		else {
			if (slotOccupied != -1) {
				UserConfigured.instance.DeleteCustomShell(slotOccupied);
				DeleteChilds();
			}

			int shellID = int.Parse(_message);
			UserConfiguredShell newUserConfiguredShell;
			if (!existing) {
				newUserConfiguredShell = new UserConfiguredShell();
				newUserConfiguredShell.shellID = shellID;
				slotOccupied = userConfiguredFrame.populatedPipeUserConfiguredShellID[pipeIndex] = UserConfigured.instance.AddUserConfiguredShell(newUserConfiguredShell);
			}
			else {
				gotObject = true;
				back.SetActive(false);
				newUserConfiguredShell = UserConfigured.instance.GetShell(shellID);
				slotOccupied = newUserConfiguredShell.userConfiguredShellID;				
			}
		}
	}

	/// <summary>
	/// Toggles the UIPanel on back and on the DragDropLook of the first DragDropItem_SelteRia found
	/// below this object, skipping either one when it is missing.
	/// </summary>
	public void EnablePanel(bool enable) {
		
		UIPanel backPanel = back.GetComponent<UIPanel>();
		if (backPanel) {
			backPanel.enabled = enable;
		}
		
		DragDropItem_SelteRia dragdropitem = transform.GetComponentInChildren<DragDropItem_SelteRia>();
		if (dragdropitem) {
			UIPanel panel = dragdropitem.DragDropLook.GetComponent<UIPanel>();
			if (panel) {
				panel.enabled = enable;
			}
		}
	}

	/// <summary>
	/// GetComponentsInChildren includes this object's own transform, which is skipped along with
	/// any object named Back. Destroy is deferred to the end of the frame, so the later array
	/// entries stay usable during the loop.
	/// </summary>
	void DeleteChilds() {
		Transform[] childs = GetComponentsInChildren<Transform>();
		for (int i = 0; i < childs.Length; i++) {
			if (childs[i] != null && childs[i].name != "Back" && childs[i] != cachedTransform && childs[i]) {
				Destroy(childs[i].gameObject);
			}
		}
	}
}
