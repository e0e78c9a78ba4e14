using UnityEngine;

public class LoadTester : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// GetKey is true every frame A is held, so the scene reloads repeatedly.
		if(Input.GetKey(KeyCode.A))
		{
			Application.LoadLevel(  "main" );
		}
	}
}
