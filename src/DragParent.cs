/*
 * Lets a touch or mouse drag slide either the assigned dragobject or this object's parent, clamped
 * on x between bounds set in Start. OnPress records which touch pressed and turns this object's
 * collider off while the press lasts. OnDrag acts only for that touch. The first drag event of
 * each press only looks up the UI root, and later events add the scaled delta to the target's
 * local position.
 */
using UnityEngine;

public class DragParent : MonoCached
{
	/// <summary>
	/// Set on press and cleared on release, so only one touch at a time can drive the drag.
	/// </summary>
	bool mPressed = false;
	int mTouchID;
	bool mIsDragging = false;
	bool mSticky = false;
	UIRoot mRoot;
	
	public Transform dragobject;
	/// <summary>
	/// Masks each axis of the drag delta; the default (1,0,0) keeps only horizontal movement.
	/// </summary>
	public Vector3 scale = new Vector3(1,0,0);
	
	private Vector3 max;
	private Vector3 min;
	
	private DragParentRoot dragParent;
	
	void Start()
	{
		max = Vector3.zero;
		
		var collider = GetComponent<BoxCollider>();
		// The left limit is the screen width minus the collider width. For example, a 1024-wide
		// screen and a 2048-wide collider give -1024, so the target's x stays in [-1024, 0].
		min = new Vector3(Screen.width - collider.size.x, 0);
	}
	
    void OnDrag(Vector2 delta)
	{
		if (mPressed 
				&& UICamera.currentTouchID == mTouchID
			&& enabled)
		{
			// The first event of a press moves nothing. It only fetches mRoot, which the branch
			// below needs before it can scale the delta.
			if (!mIsDragging)
			{
				mIsDragging = true;
				mRoot = NGUITools.FindInParents<UIRoot>(cachedGameObject);
			}
			else
			{
				Vector3 v;
				if(dragobject == null)
				{
					// The delta is in screen pixels. pixelSizeAdjustment converts it to UI units
					// before the scale mask is applied.
					v = cachedTransform.parent.localPosition + Vector3.Scale((Vector3)delta * mRoot.pixelSizeAdjustment, scale);
				}
				else
				{
					v = dragobject.localPosition + Vector3.Scale((Vector3)delta * mRoot.pixelSizeAdjustment, scale);
				}	
				
				// Only x is clamped; y and z pass through as computed.
				if(v.x > max.x)
					v.x = max.x;
				if(v.x < min.x)
					v.x = min.x;
				
				if(dragobject == null)
				{
					cachedTransform.parent.localPosition = v;	
				}
				else
				{
					dragobject.localPosition = v;
				}
			}
		}
	}
	
	
	void Drop()
	{
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed)
			{
				if (mPressed) return;

				mPressed = true;
				mTouchID = UICamera.currentTouchID;

				if (!UICamera.current.stickyPress)
					mSticky = true;
			}
			else
			{
				mPressed = false;
				if (mSticky)
				{
					mSticky = false;
				}
			}
			// Each press or release restarts the drag, so the next OnDrag again only looks up the
			// root.
			mIsDragging = false;

			Collider col = collider;
			// The collider is off while held and turned back on at release.
			if (col != null) col.enabled = !isPressed;

			if (!isPressed)
				Drop();
		}
	}
}
