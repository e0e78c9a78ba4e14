using UnityEngine;

/// <summary>
/// Snap point for items dragged in the sequencer. It sits on the drag root (UIDragDropRoot.root)
/// or above it, where DragDropItem_SequenceSelection_SelteRia finds it. mTrans is a child of the
/// drag root, placed at the play-head by GUI_Sequencer.topSnapAnchor; a dragged item whose left
/// edge or middle comes within 10 px of its local x snaps to it.
/// </summary>
public class Snapper : MonoBehaviour {

	public Transform mTrans;
}
