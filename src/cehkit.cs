using UnityEngine;

public class cehkit : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Logs the collider of NGUI's last hit each frame, or null.
		Debug.Log(UICamera.lastHit.collider);
	}
}
