using UnityEngine;

public class AudioTest : MonoBehaviour
{
	public float seconds = 10f;
	// Use this for initialization
	void Start ()
	{
				
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{
			// Jumping only sets the playback position; playback itself is not started.
			audio.time = seconds;
		}
		// Logs every frame so timeSamples and time can be compared after a jump.
		Debug.Log (audio.timeSamples + "      " + audio.time );
	}
}
