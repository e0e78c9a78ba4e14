using UnityEngine;

/// <summary>
/// Button that sends functionName with its string Message to target (its own object when target is
/// not set): on a click while enabled, or whenever Send is called.
/// </summary>
public class UIButtonMessageSS : MonoBehaviour {

	public GameObject target;
	public string functionName;
	public string Message;

	void OnClick () {
		if (enabled) Send();
	}

	/// <summary>
	/// Receivers take the Message as a string (an ID to parse) or take no argument at all.
	/// </summary>
	public void Send () {
		(target != null ? target : gameObject).SendMessage(functionName, Message, SendMessageOptions.DontRequireReceiver);
	}
}
