/*
 * Receives Unity's audio filter callback and leaves the samples unaltered.
 */
using UnityEngine;

public class ListenerTest : MonoBehaviour
{

	void OnAudioFilterRead (float[] data, int channels)
	{
	
	}
}
