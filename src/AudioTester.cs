/*
 * Logs the current NGUI sound volume to the console once per frame.
 */
using UnityEngine;

public class AudioTester : MonoBehaviour
{
	private void Update()
	{
		Debug.Log(NGUITools.soundVolume);
	}
}
