/*
 * Component that keeps an inspector-assigned array of Behaviour references in comps.
 */
using UnityEngine;

public class DisableComponentsOnStart : MonoBehaviour {
	
	public Behaviour[] comps;
	
	private void Start () {
	}
}
