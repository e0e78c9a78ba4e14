using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Box drawn in the sequencer's selection list around the pipe buttons of one rack whose fuze speed
/// is 0. The buttons stay in the selection grid; transformsinside lists them, and UpdateContainer
/// fits the box around them after the grid has laid them out. An empty box destroys itself.
/// </summary>
public class GUI_SequencerContainer : MonoCached {

	public UISprite background;
	public UILabel nameLabel;
	public float border = 4f;

	// The rack's userConfiguredFrameID (GUI_Sequencer.DeleteFromSelection reads it by this name).
	public int íd;
	// The rack's position in GUI_Sequencer's usedContainers; it picks the colour, as for the buttons.
	public int groupIndex;

	public List<Transform> transformsinside = new List<Transform>();

	public void Init(string _name, int _userConfiguredFrameID, int _groupIndex) {
		íd = _userConfiguredFrameID;
		groupIndex = _groupIndex;
		nameLabel.text = _name;
		Color[] colors = GUI_Sequencer.instance.containerColors;
		background.color = colors[groupIndex % colors.Length];
	}

	public void UpdateContainer() {
		transformsinside.RemoveAll(t => t == null);
		if(transformsinside.Count == 0) {
			Destroy(cachedGameObject);
			return;
		}
		// The corners of each button's collider, in the space of the box's parent.
		Transform parent = cachedTransform.parent;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for(int i = 0; i < transformsinside.Count; i++) {
			BoxCollider box = transformsinside[i].GetComponent<BoxCollider>();
			Vector3 a = parent.InverseTransformPoint(transformsinside[i].TransformPoint(box.center - box.size * 0.5f));
			Vector3 b = parent.InverseTransformPoint(transformsinside[i].TransformPoint(box.center + box.size * 0.5f));
			if(i == 0) {
				min = a;
				max = a;
			}
			min.x = Mathf.Min(min.x, Mathf.Min(a.x, b.x));
			min.y = Mathf.Min(min.y, Mathf.Min(a.y, b.y));
			max.x = Mathf.Max(max.x, Mathf.Max(a.x, b.x));
			max.y = Mathf.Max(max.y, Mathf.Max(a.y, b.y));
		}
		cachedTransform.localPosition = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, cachedTransform.localPosition.z);
		background.cachedTransform.localPosition = Vector3.zero;
		background.width = Mathf.CeilToInt(max.x - min.x + 2 * border);
		background.height = Mathf.CeilToInt(max.y - min.y + 2 * border);
		// The name sits at the box's top left corner.
		nameLabel.cachedTransform.localPosition = new Vector3(-background.width * 0.5f, background.height * 0.5f, 0);
	}
}
