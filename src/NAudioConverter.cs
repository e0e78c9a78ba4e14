/*
 * Converts an MP3 file to a WAV file with NAudio, then loads that WAV as an AudioClip and hands it
 * to a callback.
 */
using UnityEngine;
using System.Collections;
using NAudio.Wave;
using System;

public class NAudioConverter : SingletonComponent<NAudioConverter> {

	public string loadPath = string.Empty;
	public string savePath = string.Empty;

	public void Convert(string loadPath, string savePath, Action<AudioClip> callWhenDone)
	{
		// The paths are stored in public fields because the coroutine reads them from there
		// instead of taking them as arguments.
		this.loadPath = loadPath;
		this.savePath = savePath;
		StartCoroutine(ConvertIt(callWhenDone));
	}

	IEnumerator ConvertIt(Action<AudioClip> callWhenDone)
	{
		// A coroutine runs until its first yield inside StartCoroutine, so the whole conversion
		// happens synchronously within Convert. Only the WWW load is spread over frames.
		Mp3ToWav(loadPath, savePath);

		WWW www = new WWW("file://" + savePath);
		while(!www.isDone)
		{
			yield return null;
		}

		// The callback may be null; the clip is then loaded but not passed on.
		if (callWhenDone != null)
		{
			callWhenDone(www.GetAudioClip(false, false, AudioType.WAV));
		}
	}

	public static void Mp3ToWav(string mp3File, string outputFile)
	{
        using (Mp3FileReader reader = new Mp3FileReader(mp3File, format => new Mp3FrameDecompressor(format)))
        {
            Debug.Log("mp3File: " + mp3File);
            Debug.Log("outputFile: " + outputFile);
            WaveFileWriter.CreateWaveFile(outputFile, reader);
        }
    }
}
