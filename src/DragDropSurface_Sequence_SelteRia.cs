/*
 * Places a sequence item dropped onto a timeline line. It sends the item's optional drop message,
 * then acts only when the item is in the line, enabled and still marked as dragging: it moves the
 * item under this line, hands over the line's scroll view and stores a time trigger or camera
 * setting. The item sets inLine while dragging, and only when CheckClamped finds no clash, so
 * nothing is placed at an overlapping slot.
 */
using UnityEngine;

public class DragDropSurface_Sequence_SelteRia : MonoCached
{
	public bool rotatePlacedObject = false;
	
	public void OnDrop (GameObject go)
	{
		DragDropItem_SequenceSelection_SelteRia d = go.GetComponent<DragDropItem_SequenceSelection_SelteRia>();
		if (d != null)
		{
			
			GUI_DragDropItem guiddi = go.GetComponent<GUI_DragDropItem>();
			// Only an empty name skips the message; null is not caught here. DontRequireReceiver
			// avoids an error when nothing on this object handles it.
			if (guiddi != null && guiddi.dropMessageFunction != string.Empty)
				cachedGameObject.SendMessage(guiddi.dropMessageFunction, guiddi.dropMessage, SendMessageOptions.DontRequireReceiver);
			//Check if we are in line and passed script is enabled
			if(d.inLine && d.enabled && d.wasDragging){	
				// The item is moved under the line first, so the localPosition.x read below is
				// measured from the line's origin.
				go.transform.parent = gameObject.transform;
				// Clearing wasDragging stops a second OnDrop from placing the item again until a
				// new press and drag sets it.
				d.wasDragging = false;
				
				NGUITools.MarkParentAsChanged(go);
				// The item is handed this line's scroll view so it scrolls along with the line.
				UIDragScrollView lineDragScroll = GetComponent<UIDragScrollView>();
				if(lineDragScroll)
				{
					UIDragScrollView itemDragScroll = d.GetComponent<UIDragScrollView>();
					if(itemDragScroll)
					{
						itemDragScroll.scrollView = lineDragScroll.scrollView;
						itemDragScroll.updateScrollView= true;
					}
				}
			
				// Start time is local x divided by secondInPixel. Shell and cone triggers pass the
				// matching ID and -1 for the other; with neither, both are -1.
				if(d.gibs.objectTye != GUI_ImageButtonSequencer.ObjectType.Cam){
					if(d.gibs.userConfiguredShell!=null){
						// The returned ID replaces triggerid, so the item stays linked to its
						// stored trigger. Example: x = 250 with secondInPixel = 50 gives a start
						// of 5 s.
						d.gibs.triggerid = 
							GetComponent<GUI_SequenceLine>().
								PlaceTrigger(d.gibs.triggerid,
									d.gibs.userConfiguredFrame.triggerChannel[d.gibs.index],
									go.transform.localPosition.x/SingletonComponent<GUI_Sequencer>.instance.secondInPixel,
									d.gibs.deflagrationTime+d.gibs.displayTime,
									d.gibs.userConfiguredFrame.userConfiguredFrameID, 
									-1, 
									d.gibs.userConfiguredShell.userConfiguredShellID, 
									d.gibs.placedObjectID,
									d.gibs.index);
					}else if(d.gibs.userConfiguredCone!=null){
						d.gibs.triggerid =
							GetComponent<GUI_SequenceLine>().
								PlaceTrigger(d.gibs.triggerid,
									d.gibs.userConfiguredFrame.triggerChannel[d.gibs.index],
									go.transform.localPosition.x/SingletonComponent<GUI_Sequencer>.instance.secondInPixel,
									d.gibs.deflagrationTime+d.gibs.displayTime,
									d.gibs.userConfiguredFrame.userConfiguredFrameID, 
									d.gibs.userConfiguredCone.userConfiguredConeID, 
									-1, 
									d.gibs.placedObjectID,
									d.gibs.index);
					}else{
						d.gibs.triggerid =
							GetComponent<GUI_SequenceLine>().
								PlaceTrigger(d.gibs.triggerid,
									d.gibs.userConfiguredFrame.triggerChannel[d.gibs.index],
									go.transform.localPosition.x/SingletonComponent<GUI_Sequencer>.instance.secondInPixel,
									d.gibs.deflagrationTime+d.gibs.displayTime,
									d.gibs.userConfiguredFrame.userConfiguredFrameID, 
									-1, 
									-1, 
									d.gibs.placedObjectID,
									d.gibs.index);
					}
					// The line view is refreshed from the stored trigger, looked up by the new ID.
					SingletonComponent<GUI_Sequencer>.instance.UpdateLineWithTriggerID(SingletonComponent<Level>.instance.userConfiguratedLevelref.GetTimeTrigger(d.gibs.triggerid)); 
				}else{
						// A camera cue's length comes from its display sprite width in pixels,
						// turned into seconds.
						d.gibs.camid  =
							GetComponent<GUI_SequenceLine>().
								PlaceCam(d.gibs.camid,
									d.gibs.cam.name,
									go.transform.localPosition.x/SingletonComponent<GUI_Sequencer>.instance.secondInPixel,
									(float)d.gibs.spriteLineDisplayTime.width/SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
						SingletonComponent<GUI_Sequencer>.instance.UpdateCameraLine();
				}
				
			}
		}
	}
}
