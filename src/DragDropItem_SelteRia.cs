/*
 * Implements a drag-and-drop item driven by NGUI press and drag events. OnPress records which
 * touch pressed the item and calls Drop on release. The first OnDrag event lifts the item under
 * UIDragDropRoot and raises its widget depths by 100. Later OnDrag events either follow the
 * pointer or sit the item on a 3D pipe icon reported by View3DControle. Drop passes the item to a
 * DragDropSurface_SelteRia on the clicked 3D object or its parent, then returns the item to its
 * old parent or a container, or destroys it. mParent, mypos and lastGUI carry state from the drag
 * to the drop.
 */
using UnityEngine;

public class DragDropItem_SelteRia : MonoBehaviour
{
	public GameObject prefab;
	public DragDropItemTye dragDropItemType;
	
	Transform mTrans;
	bool mPressed = false;
	int mTouchID;
	bool mIsDragging = false;
	bool mSticky = false;
	/// <summary>
	/// Parent at the moment the drag started; Drop puts the item back under it.
	/// </summary>
	Transform mParent;
	
	public GameObject normalLook;
	public GameObject DragDropLook;
	
	public BoxCollider boxCollider;
	public BoxCollider normalBoxCollider;
	public BoxCollider dragDropBoxCollider;
	
	/// <summary>
	/// Filled once in Awake, so only widgets present then get the +100/-100 depth changes.
	/// </summary>
	UIWidget[] widgets;
	public bool deleteOnNoPlace = false;
	
	UIRoot mRoot;
	
	void Awake() {
		widgets = 	GetComponentsInChildren<UIWidget>();
		mTrans = transform;
		// Needs boxCollider, normalBoxCollider, DragDropLook and normalLook assigned in the
		// inspector before Awake runs.
		SwitchView(true);
	}
	
	void UpdateTable ()
	{
		// Asks the nearest UITable and UIGrid above the item to lay out again, so siblings close
		// the gap or make room.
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

	/// <summary>
	/// Pointer position in drag-root space, built up from drag deltas without any icon snapping.
	/// </summary>
	Vector3 mypos;
	
	
	/// <summary>
	/// Pipe icon whose panel is hidden while the item hovers over it.
	/// </summary>
	GUI_Piperepresentation lastGUI;
	
	void Drop ()
	{
		// Runs before the early return, so the hidden panel is shown again on every release.
		if(lastGUI)
		lastGUI.EnablePanel(true);
		// mIsDragging is only set once a drag has started, so a plain click ends here.
		if (!mIsDragging)
		{
			return;
		}
		
		// Is there a droppable container?
		Collider col = UICamera.lastHit.collider;
		UIDragDropContainer container = (col != null) ? col.gameObject.GetComponent<UIDragDropContainer>() : null;
		// The drop target comes from View3DControle's 3D hit, not from UICamera's raycast; the
		// surface may sit on that object or on its direct parent.
		GameObject go = SingletonComponent<View3DControle>.instance.ClickedOn3DIconObject();
		
		DragDropSurface_SelteRia dd = null;
		if(go != null){
			dd = go.GetComponent<DragDropSurface_SelteRia>();
			Debug.Log(dd);
			if(dd == null)
			{
                Debug.Log(go.transform.parent);
				if(go.transform.parent!=null) 
				dd = go.transform.parent.GetComponent<DragDropSurface_SelteRia>();
				Debug.Log(dd);
			}
		}
		
		if (dd != null)
		{
			dd.OnDrop(gameObject);
		}
		
		// Re-parent the item
		mTrans.parent = mParent;
		// Starts at the old parent's origin; the relayout in UpdateTable below then places it.
		mTrans.localPosition = Vector3.zero;
		mTrans.localRotation = Quaternion.identity;
		
		if(container != null)
		{
			// Changing the parent keeps the world position, so only z is set back to 0 in the
			// container's space.
			mTrans.parent = container.transform;
			Vector3 temp = mTrans.localPosition;
			temp.z = 0;
			mTrans.localPosition = temp;
		}
		else
		{
			// Only an origin whose name contains "Table" takes the item back. Any other origin
			// counts as removal: the pipe is reset, the item is destroyed, and the depth restore
			// and relayout are skipped.
			if(mParent.name.Contains("Table")){
				deleteOnNoPlace = true;
				if(mIsDragging)
				mTrans.parent = mParent;
				if(DragDropLook!=null)
				SwitchView(true);
			}else{
				GUI_DragDropItem guiddi = gameObject.GetComponent<GUI_DragDropItem>();
				//Specific for assignements to framepipes
				guiddi.guipiperepresentation.userConfiguredFrame.ResetPipe(guiddi.guipiperepresentation.pipeIndex);
				Destroy(gameObject);
				return;
			}
		}
		
		
		if (mIsDragging)
		{
			for (int i = 0; i < widgets.Length; i++)
				widgets[i].depth = widgets[i].depth - 100;
			Deb.Log("Restore depth");
		}
		
		UpdateTable();
		NGUITools.MarkParentAsChanged(gameObject);
		Deb.Log("dragging aus");
		mIsDragging = false;
		UIDragScrollView ds =this.GetComponent<UIDragScrollView>();
		if(ds)
		{
			ds.FindView();
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		
		// Only the touch that began the press moves the item.
		if (mPressed && UICamera.currentTouchID == mTouchID && enabled)
		{
			if (!mIsDragging)
			{
				if(DragDropLook!=null)
				{
					// Centres the item under the pointer, converting from screen to parent-local
					// space, before it switches to the drag look.
					this.transform.localPosition = transform.parent.InverseTransformPoint(UICamera.current.camera.ScreenToWorldPoint(UICamera.lastTouchPosition));
					SwitchView(false);
				}
				
				mIsDragging = true;
				mParent = mTrans.parent;
				mRoot = NGUITools.FindInParents<UIRoot>(mTrans.gameObject);
				
				if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
				
				Vector3 v = mTrans.localPosition;
				v.z = 0;
				mTrans.localPosition = v;
				mypos = mTrans.localPosition;
				
				Deb.Log("inflate depth");
				// +100 draws the dragged widgets above their neighbours; Drop subtracts the same
				// amount.
				for (int i = 0; i < widgets.Length; i++)
					widgets[i].depth = widgets[i].depth + 100;
				NGUITools.MarkParentAsChanged(gameObject);
			}
			else
			{
				
				// Drag deltas are in screen pixels and are scaled to UIRoot units. Example: a
				// 10-pixel move with an adjustment of 2 adds 20.
				mypos += (Vector3)delta * mRoot.pixelSizeAdjustment;
				GUI_Piperepresentation temp = SingletonComponent<View3DControle>.instance.ClickedOn3DIcon();
				
				// Over a pipe icon, the item copies that icon's parent, position and rotation, and
				// hides its panel. Moving to another icon shows the previous panel again.
				if (temp != null){
					mTrans.parent = temp.cachedTransform.parent;
					mTrans.localPosition = temp.cachedTransform.localPosition;
					mTrans.rotation = temp.cachedTransform.rotation;
					
					if(lastGUI != temp){
						temp.EnablePanel(false);
						if(lastGUI)
							lastGUI.EnablePanel(true);
						
						lastGUI = temp;}
				}
				else{
					if(UICamera.lastHit.collider != null)
					{
						// Over anything not tagged Configurator, the scroll view stops following
						// the drag.
						if(UICamera.lastHit.collider.tag != "Configurator")
						{
							UIDragScrollView dss = this.GetComponent<UIDragScrollView>();
							if(dss)
								dss.EndScroll();
						}
					}
					
					if(lastGUI)
					{
						lastGUI.EnablePanel(true);lastGUI =null;
					}
					
					GameObject temp1 = SingletonComponent<View3DControle>.instance.ClickedOn3DIconObject();
					if(temp1!=null && temp1.transform.parent != null)
					{
						temp =  temp1.transform.GetComponent<GUI_Piperepresentation>();
						mTrans.parent = temp.cachedTransform.parent;
						mTrans.localPosition = temp.cachedTransform.localPosition;
						mTrans.rotation = temp.cachedTransform.rotation;
					}
					// Off an icon, the item ends under the drag root at mypos with no rotation.
					mTrans.parent = UIDragDropRoot.root;
					mTrans.localPosition = mypos;
					mTrans.localRotation = Quaternion.identity;
					
				}
				
			}
		}
	}
	
	void OnPress (bool isPressed)
	
	{
		if (enabled)
		{
			if (isPressed)
			{
				if (mPressed)
				{
					return;
				}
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
			
			// The item's collider is off while pressed, so raycasts hit what lies beneath it;
			// release turns it back on before Drop.
			Collider currentgo = collider;
			if (currentgo != null) currentgo.enabled = !isPressed;
			if (!isPressed) Drop();
		}
	}
	/// <summary>
	/// Copies the size and centre of the chosen template collider into boxCollider and activates
	/// the matching look.
	/// </summary>
	public void SwitchView(bool normal){
		if(!normal){
			boxCollider.size = dragDropBoxCollider.size;
			boxCollider.center = dragDropBoxCollider.center;
			DragDropLook.SetActive(true);
			normalLook.SetActive(false);
		}
		else{
			boxCollider.size = normalBoxCollider.size;
			boxCollider.center = normalBoxCollider.center;
			DragDropLook.SetActive(false);
			normalLook.SetActive(true);
			
		}
	}
}
