/*
 * Draws the whole audio clip's waveform once into the GUI texture. Start sizes the buffers and
 * builds a background fill, then GetCurWave clears, plots and applies it.
 */
using UnityEngine;

public class DrawWaveForCompleteSong : MonoBehaviour
{
	//Options
	
	public int width = 1800;
	public int height = 100;
	public Color backgroundColor = Color.black;
	public Color waveformColor = Color.green;
	public int size = 204800;
	private Color[] blank;
	private Texture2D texture;
	private float[] samples;
	
	void Start ()
	{

		// Counts the interleaved samples of all channels, replacing the inspector value.
		size = audio.clip.samples * audio.clip.channels;
		samples = new float[size];
		texture = new Texture2D (width, height);
		guiTexture.texture = texture;
		
		blank = new Color[width * height];
		for (int i = 0; i < blank.Length; i++) {
			blank [i] = backgroundColor;
		}
		
		GetCurWave ();
		
	}
	
	void GetCurWave ()
	{
		//blank
		texture.SetPixels (blank, 0);
		
		//相当于获取波形的数据 放到一个数组中
		audio.clip.GetData (samples, 0);
		
		
		// Sample values from -1 to 1 map to rows from 5% to 95% of height, so with height 100 a
		// value of 0 lands on row 50.
		for (int i =0; i<size; i++) {
			//取一个点 然后把比值参数给设置一下
			texture.SetPixel ((int)(width * ((float)i/size)),
		                      (int)(height *0.05f + height*0.9f * (samples [i] + 1f) / 2f), 
		                      waveformColor);
		}
		
		//应用颜色 显示
		texture.Apply ();
	}
	

}
