/*
 * Draws an audio clip's waveform as points into a fresh shared texture, spreading the work over
 * frames as a coroutine. The texture covers as many seconds as width spans at the sequencer's
 * pixels-per-second scale. The part argument selects which 4096-pixel stretch of the clip the
 * drawing starts from.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DrawWaveFormOnTexture : MonoBehaviour {
	public static int width = 1800;   //should be good enough to see detail in editor
	public static int height = 512;   //keep this a power of two for Unity texture
	public static int lastWidth = 64; //following PoT, keep power of two
	public static AudioClip audioClip;
	public static Color backgroundColor = Color.black;
	public static Color waveformColor = Color.grey;
	public static Texture2D stexture;
	private static int size = 0;

	private static Color[] blank;
	private static float[] samples;
		
	public static IEnumerator GetWaveFormTexture(AudioClip _ac, int part = 0, int parts = 1) {
		if(_ac == null){
			Deb.Log("NO AudioClip -> No WaveForm!! ");
			yield return null;
		}
		else{
			
			audioClip = _ac;
			size = audioClip.samples * audioClip.channels;

			samples = new float[size];
			stexture = new Texture2D(width, height);
			blank = new Color[width * height]; //for resetting
			for(int i = 0; i < blank.Length; ++i) {
				blank[i] = backgroundColor;
			}

			//start drawing
			stexture.SetPixels(blank,0);

			audioClip.GetData(samples, 0);
			int count = 0;
			float samplesPerSecond= 1;
			if(audioClip.length != 0){
				samplesPerSecond = size/audioClip.length;
			}
			else{
				Debug.Log("AudioClip had length 0");
			}
			float seconds = width/(float)GUI_Sequencer.instance.secondInPixel;
			float samplesPerTexture = seconds * samplesPerSecond;
			int samplesPerPart = Mathf.FloorToInt((4096f / GUI_Sequencer.instance.secondInPixel) * samplesPerSecond);
			size = Mathf.FloorToInt(samplesPerTexture);

			int sampleIndex = 0;
			for(int i = 0; i < size; ++i) {
				// Past the end of the sample data the index keeps its last value, so the trace
				// runs flat.
				sampleIndex = i + samplesPerPart * part < samples.Length ? i + samplesPerPart * part : sampleIndex;
				// Sample values from -1 to 1 map to 5% to 95% of the height; with height 512, a
				// sample of 0 lands on row 256.
				stexture.SetPixel((int)(width * ((float)i / size)), (int)(height*0.05f + height*0.9f* (samples[sampleIndex]+1f) / 2f), waveformColor);
				count ++;
				// The coroutine yields about every size/200 points, so the drawing takes roughly
				// 200 frames.
				if(count>(size/200)){
					count = 0;
					yield return null;
				}
		    }

			stexture.Apply();

		}
	}
}
