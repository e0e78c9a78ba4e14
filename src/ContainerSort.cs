using System.Collections.Generic;

/// <summary>
/// Orders the sequencer's rack boxes by group index, the order in which their racks were first listed.
/// </summary>
public class ContainerSort : IComparer<GUI_SequencerContainer> {

	public int Compare(GUI_SequencerContainer a, GUI_SequencerContainer b) {
		return a.groupIndex.CompareTo(b.groupIndex);
	}
}
