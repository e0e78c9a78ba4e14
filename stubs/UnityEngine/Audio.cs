// Stands in for Unity's engine: AudioClip (holds float samples), AudioSource (no sound output; time and
// isPlaying follow Play/Stop and the clock) and WWW (reads file:// URLs, decodes WAV through NAudio).
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

namespace UnityEngine
{
	public enum AudioType { WAV = 20 }

	public sealed class AudioClip : Object
	{
		internal float[] data = new float[0];
		internal int m_channels = 1, m_frequency = 44100;
		public int samples => m_channels > 0 ? data.Length / m_channels : 0;
		public int channels => m_channels;
		public int frequency => m_frequency;
		public float length => m_frequency > 0 ? (float)samples / m_frequency : 0f;

		/// <summary>
		/// _3D and stream are ignored: every clip holds all its samples in memory, whereas Unity
		/// can make a streamed clip.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
			=> new AudioClip { m_name = name, m_channels = channels, m_frequency = frequency, data = new float[lengthSamples * channels] };

		public bool GetData(float[] data, int offsetSamples) => Copy(data, offsetSamples, true);
		public bool SetData(float[] data, int offsetSamples) => Copy(data, offsetSamples, false);
		bool Copy(float[] buf, int offsetSamples, bool get)
		{
			int start = offsetSamples * m_channels, n = Math.Max(0, Math.Min(buf.Length, data.Length - start));
			if (get) { Array.Copy(data, start, buf, 0, n); Array.Clear(buf, n, buf.Length - n); }
			else Array.Copy(buf, 0, data, start, n);
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_clip;
		[SerializeField] float m_volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float posAtMark, markReal;

		public AudioClip clip { get { return m_clip; } set { if (value != m_clip) { playing = false; Mark(0); } m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }

		float Length => m_clip != null ? m_clip.length : 0f;
		void Mark(float pos) { posAtMark = pos; markReal = Time.realtimeSinceStartup; }
		void Advance()
		{
			if (!playing) return;
			float pos = posAtMark + (Time.realtimeSinceStartup - markReal);
			if (Length <= 0 || (!loop && pos >= Length)) { playing = false; Mark(0); }
			else Mark(loop ? pos % Length : pos);
		}

		public bool isPlaying { get { Advance(); return playing; } }
		public float time { get { Advance(); return posAtMark; } set { Advance(); Mark(Mathf.Clamp(value, 0, Length)); } }
		public int timeSamples => m_clip != null ? (int)(time * m_clip.frequency) : 0;

		public void Play() { Advance(); Mark(playing ? 0 : posAtMark); playing = m_clip != null; }
		public void Stop() { playing = false; Mark(0); }
		public void Pause() { Advance(); playing = false; }

		internal override void EngineEnable() { if (playOnAwake && m_clip != null) { Mark(0); playing = true; } }
	}

	public sealed class WWW
	{
		readonly int frame;
		readonly byte[] data;
		public string url { get; }

		/// <summary>
		/// The file is read in full in the constructor and isDone turns true on the next frame,
		/// whereas Unity's WWW loads asynchronously.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			frame = Time.frameCount;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path))) path = Uri.UnescapeDataString(path);
			try { data = File.ReadAllBytes(path); }
			catch { }
		}

		public bool isDone => Time.frameCount > frame;
		public string error => data == null ? "Couldn't open file " + url : null;
		public void Dispose() { }
		/// <summary>
		/// audioType is ignored and only WAV data is decoded, through NAudio, whereas Unity picks
		/// the decoder from audioType.
		/// </summary>
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			if (data == null) return null;
			try
			{
				using (var reader = new WaveFileReader(new MemoryStream(data)))
				{
					ISampleProvider sp = reader.ToSampleProvider();
					var all = new List<float>((int)Math.Min(int.MaxValue / 2, reader.SampleCount * reader.WaveFormat.Channels));
					var buf = new float[16384];
					int n;
					while ((n = sp.Read(buf, 0, buf.Length)) > 0)
						for (int i = 0; i < n; i++) all.Add(buf[i]);
					return new AudioClip { m_name = Path.GetFileNameWithoutExtension(url), m_channels = reader.WaveFormat.Channels, m_frequency = reader.WaveFormat.SampleRate, data = all.ToArray() };
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Cannot create FMOD::Sound instance for resource " + url + ", (" + e.Message + ")");
				return null;
			}
		}
	}
}
