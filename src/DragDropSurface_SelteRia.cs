/*
 * Receives an item dropped by DragDropItem_SelteRia. When the item's type matches
 * acceptedDragDropType, it spawns a child copy of the item's prefab and sets the copy up from the
 * dropped item's shell or cone. The copy gets type none, the drag look and deleteOnNoPlace. It is
 * then linked to this object's GUI_Piperepresentation, and back is hidden.
 */
using UnityEngine;

public class DragDropSurface_SelteRia : MonoCached
{
	public bool rotatePlacedObject = false;
	public DragDropItemTye acceptedDragDropType;
	public GameObject back;
	
	public void OnDrop (GameObject go)
	{
		Debug.Log("dropped");
		DragDropItem_SelteRia d = go.GetComponent<DragDropItem_SelteRia>();
		if(d == null) return;
		if (acceptedDragDropType == d.dragDropItemType)
		{
			Debug.Log("matching");
			DragDropItem_SelteRia ddi = go.GetComponent<DragDropItem_SelteRia>();
			
			if (ddi != null)
			{
				//Notify the widget that we are dropping
				GUI_DragDropItem guiddi = go.GetComponent<GUI_DragDropItem>();
				// Calls the method named dropMessageFunction on this object; DontRequireReceiver
				// makes a missing method a no-op.
				if (guiddi != null && guiddi.dropMessageFunction != string.Empty)
					cachedGameObject.SendMessage(guiddi.dropMessageFunction, guiddi.dropMessage, SendMessageOptions.DontRequireReceiver);
				
				GameObject item = NGUITools.AddChild(gameObject, ddi.prefab);
				Transform trans = item.transform;
				// The copy sits one unit toward negative z from this surface's origin, at ten
				// times its prefab scale.
				trans.localPosition  = Vector3.zero-Vector3.forward;
				trans.localScale *= 10;
				Debug.Log("check"+trans.localPosition);
				
				GUI_ImageButton point = item.GetComponent<GUI_ImageButton>();
				GUI_ImageButton passedPoint = go.GetComponent<GUI_ImageButton>();
				if(passedPoint.GetShell()!=null){
					// With type none, the placed copy matches no surface that accepts a specific
					// type.
					item.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
					item.GetComponent<GUI_DragDropItem>().Init( "DefinePipe",passedPoint.GetShell().shellID.ToString(), "", DragDropItemTye.none);
					item.GetComponent<GUI_ImageButton>().init(passedPoint.GetShell(), null , "" , "");
					item.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					item.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
				}
				else if(passedPoint.GetCone()!=null){
					item.GetComponent<DragDropItem_SelteRia>().dragDropItemType = DragDropItemTye.none;
					item.GetComponent<GUI_DragDropItem>().Init("DefinePipe",passedPoint.GetCone().coneID.ToString(), "", DragDropItemTye.none);
					item.GetComponent<GUI_ImageButton>().init(passedPoint.GetCone(), null, "", "");
					item.GetComponent<DragDropItem_SelteRia>().SwitchView(false);
					item.GetComponent<DragDropItem_SelteRia>().deleteOnNoPlace = true;
				}
				
				item.GetComponent<GUI_DragDropItem>().guipiperepresentation = gameObject.GetComponent<GUI_Piperepresentation>();
				
				if (rotatePlacedObject)
				{
					// Aligns the copy with the hit surface's normal, tipped 90 degrees about x.
					trans.rotation = Quaternion.LookRotation(UICamera.lastHit.normal)*Quaternion.Euler(90, 0, 0);
				}
				Debug.Log("SUCCESS");
				
				back.SetActive(false);
				
			}
		}
	}
}
