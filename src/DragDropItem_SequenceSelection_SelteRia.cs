/*
 * Implements a drag item for a sequencer timeline: items are dragged from a selection grid onto
 * sequence lines. OnPress tracks the touch, and OnDrag lifts the item once movement passes a small
 * threshold. While moving, OnDrag snaps x to a Snapper and, over a collider whose name contains
 * groundChangeName, aligns y with that line. CheckClamped then decides the inLine state. On
 * release, Drop reads inLine and wasDragging. It places the item on the timeline or camera line
 * through GUI_Sequencer, removes it along with its level data, or sends it back to the selection
 * grid.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag and Drop Item")]
public class DragDropItem_SequenceSelection_SelteRia : MonoBehaviour
{
	public GameObject prefab;
	
	Transform mTrans;
	public Transform middle;
	bool mPressed = false;
	int mTouchID;
	bool mIsDragging = false;
	bool mSticky = false;
	Transform mParent;
	
	/// <summary>
	/// Set by OnDrag when the item sits on a sequence line where CheckClamped passes; Drop uses it
	/// to choose between placing and removing.
	/// </summary>
	public bool inLine = false;
	public String groundChangeName = "Line";
	/// <summary>
	/// Cleared on each press and set once a real drag starts, so tapping an item already on a line
	/// does not place it again.
	/// </summary>
	public bool wasDragging = false;
	
	GUI_SequenceLine seqeuenceLine;
	
	Transform startTable;
	
	public GUI_ImageButtonSequencer gibs;
	
	public UIButtonMessageSS messager;
	
	public Collider[] buttons;
	
	UIRoot mRoot;
	Snapper snapper;
	/// <summary>
	/// Raw drag position, kept apart from the snapped position actually shown.
	/// </summary>
	Vector3 nonSnappingPos = Vector3.zero;
	
	void UpdateTable ()
	{
		UITable table = NGUITools.FindInParents<UITable>(gameObject);
		
		if (table != null)
		{
			table.repositionNow = true;
			table.Reposition();
		}
		
		UIGrid grid = NGUITools.FindInParents<UIGrid>(gameObject);
		
		if (grid != null)
		{
			grid.repositionNow = true;
			grid.Reposition();
		}
	}
	
	int thisFrameEnabled = 0;
	void OnEnable()
	{
		thisFrameEnabled = Time.frameCount;
	}
	
	/// <summary>
	/// Button colliders are turned off while the item moves, so they don't catch the pointer, and
	/// turned back on at the start of a drop or drag.
	/// </summary>
	void EnableButtons(bool active)
	{
		foreach(Collider c in buttons)
		{
			c.enabled = active;	
			
		}
	}
	
	void Drop ()
	{
		EnableButtons(true);
		UIWidget[] widgets = 	GetComponentsInChildren<UIWidget>();
		if (mIsDragging)
		{
			// Only depths above 50 are lowered by 100. Example: a widget raised from 3 to 103
			// returns to 3, while a depth of 20 stays unchanged.
			for (int i = 0; i < widgets.Length; i++)
				if(widgets[i].depth>50)
				widgets[i].depth = widgets[i].depth - 100;
			mIsDragging = false;
		}
		if (inLine)
		{
				Deb.Log("drag"+mIsDragging);
				Deb.Log("presse"+mPressed);
				Deb.Log("Drop to parent null");
			// Only an item actually dragged onto a line is committed here.
			if(wasDragging)
			{
				transform.parent = null;
			
				UIDragScrollView ds = GetComponent<UIDragScrollView>();
				if(ds)
					ds.enabled = false;

				// Non-camera items leave the selection table and join the timeline. Camera items
				// join the camera line and get a "CameraChild" name suffix. If dropped on a
				// "Child" collider, they are also handed to that collider parent's surface.
				if(gibs.objectTye!=GUI_ImageButtonSequencer.ObjectType.Cam){
					SingletonComponent<GUI_Sequencer>.instance.DeleteDromContainer(gibs);
					SingletonComponent<GUI_Sequencer>.instance.DeleteFromselectionTableInstancesAndAddToTimeLine(gibs);
					
					SingletonComponent<GUI_Sequencer>.instance.selectionGrid.Reposition();
				}else{
					SingletonComponent<GUI_Sequencer>.instance.AddToCameraLine(gibs);
					gibs.name+="CameraChild";
					if(UICamera.lastHit.collider.name.Contains("Child"))
						UICamera.lastHit.collider.transform.parent.gameObject.GetComponent<DragDropSurface_Sequence_SelteRia>().OnDrop(gameObject);
				}
			}
			
		}else
		{
			// Off every line, the item is removed first from the timeline, otherwise from the
			// camera line. Either way its level data is deleted and it is destroyed. If it belongs
			// to neither, it goes back to the selection grid.
			if(SingletonComponent<GUI_Sequencer>.instance.DeleteFromTimeLine(gibs))
			{
			 SingletonComponent<Level>.instance.userConfiguratedLevelref.DeleteTimeTrigger(gibs.userConfiguredFrame.triggerChannel[gibs.index]);
			Destroy(gameObject);
			SingletonComponent<GUI_Sequencer>.instance.AddContentUserConfCategory();
			}
			else if(SingletonComponent<GUI_Sequencer>.instance.DeleteFromCameraLine(gibs)){
				SingletonComponent<Level>.instance.userConfiguratedLevelref.DeleteCameraSetting(gibs.camid);
			Destroy(gameObject);
			SingletonComponent<Level>.instance.userConfiguratedLevelref.CheckCameraTimeLine(null);
			SingletonComponent<GUI_Sequencer>.instance.BuildCameraLine();
			}else{
				mTrans.parent = SingletonComponent<GUI_Sequencer>.instance.selectionGrid.transform;
				
				gameObject.SetActive(false);
				// Turning the object off and on again re-runs OnDisable and OnEnable after the
				// re-parent.
				gameObject.SetActive(true);
			}
		}
		
		
		if (!inLine) 
			UpdateTable();
		SingletonComponent<GUI_Sequencer>.instance.UpdateContainers();
	}
	
	/// <summary>
	/// startTable and mTrans both hold this item's own transform.
	/// </summary>
	void Awake() { startTable = mTrans = transform; }
	
	void OnDrag (Vector2 delta)
	
	{
		if(!enabled) return;
		if (mPressed && UICamera.currentTouchID == mTouchID && enabled)
		{			
			if (!mIsDragging)
			{
				EnableButtons(true);
				// Movements where |dx| + |dy| is under 2 pixels do not start a drag, so small jitter
				// on a tap is ignored.
				if(Mathf.Abs(delta.x) + Mathf.Abs(delta.y) <2)
					return;
				wasDragging = true;
				mIsDragging = true;
				mParent = mTrans.parent;
				mRoot = NGUITools.FindInParents<UIRoot>(mTrans.gameObject);
				
				
				// Lifting under the drag root keeps the item outside any clipping or layout while
				// it moves.
				if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
				
				Vector3 v = mTrans.localPosition;
				v.z = 0;
				mTrans.localPosition = v;
				nonSnappingPos = v;
				UIWidget[] widgets = 	GetComponentsInChildren<UIWidget>();
				for (int i = 0; i < widgets.Length; i++)
					widgets[i].depth = widgets[i].depth + 100;
				NGUITools.MarkParentAsChanged(gameObject);
			}
			else
			{
				EnableButtons(false);
				Deb.Log(mTrans);
				Deb.Log(mRoot);
				if(!mRoot)
					mRoot = NGUITools.FindInParents<UIRoot>(mTrans.gameObject);
				if(!snapper)
					snapper = NGUITools.FindInParents<Snapper>(mTrans.gameObject);
				
				// Drag deltas in pixels are scaled to UIRoot units and added to the raw position.
				nonSnappingPos+= (Vector3)delta*mRoot.pixelSizeAdjustment;
				// Snaps within 10 units on x. Example: snapper at 100 and raw x at 95 gives x 100.
				// The second test aligns the middle marker instead: raw 45 with middle at 50 gives
				// x 100 - 50 = 50.
				if(snapper && Mathf.Abs(nonSnappingPos.x - snapper.mTrans.localPosition.x)<10)
				{
					snapping = true;
					
					mTrans.localPosition = new Vector3(snapper.mTrans.localPosition.x, mTrans.localPosition.y, mTrans.localPosition.z);
				}
				else if(snapper && Mathf.Abs(nonSnappingPos.x + middle.localPosition.x - snapper.mTrans.localPosition.x)<10){
					
					mTrans.localPosition = new Vector3(snapper.mTrans.localPosition.x - middle.localPosition.x, mTrans.localPosition.y, mTrans.localPosition.z);
				}
				else
				{
					mTrans.localPosition = nonSnappingPos;
					snapping = false;
				}
				
				if(UICamera.lastHit.collider != null){
					if(UICamera.lastHit.collider.name.Contains(groundChangeName))
					{
						if(UICamera.lastHit.collider.name.Contains("Child")){
							seqeuenceLine = UICamera.lastHit.collider.transform.parent.gameObject.GetComponent<GUI_SequenceLine>();
							Debug.Log(transform.localPosition.x/SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
							
							
							// Child colliders sit one level deeper, so the line's y comes from the
							// grandparent's position. Only y is taken in the item's parent space,
							// and z -1 keeps the item in front.
							Vector3 pos = mTrans.localPosition;
							Vector3 linePos = mTrans.parent.InverseTransformPoint(
								UICamera.lastHit.collider.transform.parent.TransformPoint(
								UICamera.lastHit.collider.transform.parent.parent.localPosition));
							
							pos.z = -1;
							pos.y = linePos.y;
							mTrans.localPosition = pos;
							
							if(CheckClamped()){
								gibs.ToggleLineViewImageButtonView(true, false);
								UIDragScrollView ds = GetComponent<UIDragScrollView>();
								if(ds)
									ds.EndScroll();
								inLine = true;
							}
							else{
								inLine = false;
								gibs.ToggleLineViewImageButtonView(false, gibs.iscam);
								seqeuenceLine = null;
							}
						}else{
							// A direct line collider: its own GUI_SequenceLine is used and y comes
							// from its parent's position.
							seqeuenceLine = UICamera.lastHit.collider.gameObject.GetComponent<GUI_SequenceLine>();
							Vector3 pos = mTrans.localPosition;
							
							Vector3 linePos = mTrans.parent.InverseTransformPoint(
								UICamera.lastHit.collider.transform.TransformPoint(
								UICamera.lastHit.collider.transform.parent.localPosition));
							
							pos.z = -1;
							pos.y = linePos.y;
							mTrans.localPosition = pos;
							
							if(CheckClamped()){
								gibs.ToggleLineViewImageButtonView(true, false);
								UIDragScrollView ds = GetComponent<UIDragScrollView>();
								if(ds)
									ds.EndScroll();
								inLine = true;
							}
							else{
								inLine = false;
								gibs.ToggleLineViewImageButtonView(false, gibs.iscam);
								seqeuenceLine = null;
							}
						}
					}else{
						inLine = false;
						gibs.ToggleLineViewImageButtonView(false, gibs.iscam);
						seqeuenceLine = null;
					}
				}else{
						inLine = false;
						gibs.ToggleLineViewImageButtonView(false, gibs.iscam);
						seqeuenceLine = null;
						
				}
			}
				
			}
		
		}
	bool snapping;
	public bool notActivePressed = false;
	
	/// <summary>
	/// Builds a trial trigger at the current x. Start time is the offset from startTimeCalcAnchor
	/// divided by secondInPixel: x 300, anchor 100 and 50 pixels per second give 4 s. Returns false
	/// when the level's BetweenTwo accepts the trial, otherwise true. seqeuenceLine must be set
	/// first.
	/// </summary>
	bool CheckClamped ()
	{
		UserConfiguredTimeTrigger trial = new UserConfiguredTimeTrigger();
		trial.timeTriggerID = gibs.triggerid;
		trial.lineIndex = seqeuenceLine.lineIndex;
		trial.startTime= ((this.gameObject.transform.localPosition.x - SingletonComponent<GUI_Sequencer>.instance.startTimeCalcAnchor.transform.localPosition.x)
			/SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
		trial.duration = gibs.deflagrationTime + gibs.displayTime;
		bool clamped = true;
		if(SingletonComponent<Level>.instance.userConfiguratedLevelref.BetweenTwo(trial))
		{
			clamped = false;
		}
		return clamped;
	}
	
	void OnPress (bool isPressed) {
		if (enabled)
		{
			if (isPressed)
			{
				if (mPressed) {
					return;
				}
				wasDragging = false;
				mPressed = true;
				
				mTouchID = UICamera.currentTouchID;
				
				
				if (!UICamera.current.stickyPress)
					mSticky = true;
			}
			else
			{
				mPressed = false;
				if (mSticky)
					mSticky = false;
			}
			
			// The collider is off while pressed so raycasts reach the lines below the item.
			Collider col = collider;
			if (col != null) col.enabled = !isPressed;
			if (!isPressed) Drop();
		}
	}
}
