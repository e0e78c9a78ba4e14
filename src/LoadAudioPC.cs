/*
 * GUI button that opens a file dialog and converts the chosen audio file to a WAV through
 * NAudioConverter. The callback stores the resulting clip in lodadAudioClip.
 */
using System.Collections;
using UnityEngine;

public class LoadAudioPC : MonoBehaviour
{
	public AudioClip lodadAudioClip;

	private void Start()
	{
	}

	private void LoadAudio()
	{
		string file = SingletonComponent<OpenFileDialog>.instance.OpenDialog();
		SingletonComponent<NAudioConverter>.instance.Convert(file, Application.dataPath + "1.wav", PlayAudio);
	}

	private void PlayAudio(AudioClip loadedAudio)
	{
		lodadAudioClip = loadedAudio;
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if (GUILayout.Button("OPEN FILE DIALOG"))
		{
			StartCoroutine(Open());
		}
	}

	private IEnumerator Open()
	{
		// Leaves fullscreen while the dialog is used, waiting one frame before and one frame
		// after, then restores fullscreen only if it was on before.
		bool wasfullscreen = Screen.fullScreen;
		if (wasfullscreen)
		{
			Screen.fullScreen = false;
		}
		yield return null;
		LoadAudio();
		yield return null;
		if (wasfullscreen)
		{
			Screen.fullScreen = true;
		}
	}
}
