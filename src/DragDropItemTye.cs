/*
 * Names the kinds of item a drag-and-drop action can carry, including none.
 */
using UnityEngine;

public enum DragDropItemTye
{
	none,pipe,color
}
