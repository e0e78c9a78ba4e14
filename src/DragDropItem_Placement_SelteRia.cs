using UnityEngine;

/// <summary>
/// Rack entry of the placement list. Dragged, it follows the pointer; on release the rack is placed
/// at the venue spot under the pointer and the entry goes back to its table.
/// </summary>
public class DragDropItem_Placement_SelteRia : MonoBehaviour
{
	public int userConfiguredFrameId;
	
	Transform mTrans;
	bool mIsDragging = false;
	Transform mParent;
	UIRoot mRoot;
	Vector3 mypos;
	UIWidget[] widgets;
	
	void Awake() {
		widgets = GetComponentsInChildren<UIWidget>();
		mTrans = transform;
	}
	
	/// <summary>
	/// The first drag event lifts the entry out of the list onto the drag root, above the rest;
	/// later events move it by the pointer's delta.
	/// </summary>
	void OnDrag (Vector2 delta)
	{
		if (!mIsDragging)
		{
			mIsDragging = true;
			mParent = mTrans.parent;
			mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
			mypos = mTrans.localPosition;
			mypos.z = 0;
			for (int i = 0; i < widgets.Length; i++)
				widgets[i].depth = widgets[i].depth + 100;
			NGUITools.MarkParentAsChanged(gameObject);
		}
		else
		{
			mypos += (Vector3)delta * mRoot.pixelSizeAdjustment;
		}
		mTrans.localPosition = mypos;
	}
	
	/// <summary>
	/// The entry's collider is off while pressed, so nothing under the pointer is hidden by it.
	/// </summary>
	void OnPress (bool isPressed)
	{
		collider.enabled = !isPressed;
		if (isPressed || !mIsDragging) return;
		
		mIsDragging = false;
		Placement.instance.PlaceFrame(userConfiguredFrameId);
		
		mTrans.parent = mParent;
		mTrans.localPosition = Vector3.zero;
		for (int i = 0; i < widgets.Length; i++)
			widgets[i].depth = widgets[i].depth - 100;
		NGUITools.FindInParents<UITable>(gameObject).Reposition();
		NGUITools.MarkParentAsChanged(gameObject);
	}
}
