using UnityEngine;

/// <summary>
/// Measures the frames per second over intervals of updateInterval seconds of real time.
/// </summary>
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	public float fps = 60f;

	private float intervalStart;
	private int frames;

	void Start()
	{
		intervalStart = Time.realtimeSinceStartup;
	}

	void Update()
	{
		frames++;
		float elapsed = Time.realtimeSinceStartup - intervalStart;
		if (elapsed >= updateInterval)
		{
			fps = frames / elapsed;
			intervalStart = Time.realtimeSinceStartup;
			frames = 0;
		}
	}
}
