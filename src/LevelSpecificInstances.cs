/*
 * Per-level singleton that owns the objects and particle systems spawned for the current level and
 * destroys them on request. It also lowers particle emission when the frame rate drops.
 * particleSystems and particleSystemsEmissionRates are parallel lists: AddParticleSystems appends
 * each system together with its starting rate, and ClearLevelParticle empties both lists together
 * so the indices keep matching.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSpecificInstances : SingletonComponent<LevelSpecificInstances>
{
	public AudioSource audioSource;

	public Transform framesRoot;

	public List<GameObject> levelInstances = new List<GameObject>();

	public List<ParticleSystem> particleSystems = new List<ParticleSystem>();

	public List<float> particleSystemsEmissionRates = new List<float>();

	private float lastCheck;

	public void Awake()
	{
		// Music volume is applied only when the options singleton already exists at Awake.
		if (SingletonComponent<GUI_Options>.instance)
		{
			audioSource.volume = SingletonComponent<GUI_Options>.instance.CalcMusicAudio();
		}
	}

	public void ClearLevelInstances()
	{
		// Entries that were already destroyed are skipped, and then the list is emptied.
		for (int i = 0, count = levelInstances.Count; i < count; i++)
		{
			if (levelInstances[i] != null)
			{
				Object.Destroy(levelInstances[i]);
			}
		}
		levelInstances.Clear();
	}

	public void ClearLevelParticle()
	{
		for (int i = 0, count = particleSystems.Count; i < count; i++)
		{
			if (particleSystems[i] != null)
			{
				Object.Destroy(particleSystems[i].gameObject);
			}
		}
		particleSystems.Clear();
		particleSystemsEmissionRates.Clear();
	}

	public void AddParticleSystems(ParticleSystem[] ps)
	{
		for (int i = 0, count = ps.Length; i < count; i++)
		{
			particleSystems.Add(ps[i]);
			particleSystemsEmissionRates.Add(ps[i].emissionRate);
		}
	}

	public void Update()
	{
		lastCheck += Time.deltaTime;
		// The frame-rate check runs about once per second and not every frame.
		if (lastCheck >= 1f)
		{
			lastCheck = 0f;
			// Rates are left unchanged when there is no HUDFPS instance or when fps is 25 or
			// higher.
			if (SingletonComponent<HUDFPS>.instance == null || SingletonComponent<HUDFPS>.instance.fps >= 25f)
			{
				return;
			}
			for (int i = 0, count = particleSystems.Count; i < count; i++)
			{
				if (particleSystems[i] != null)
				{
					// Scales from the stored starting rate. For example, a rate of 60 at 20 fps
					// gives 60 * 20 / 30 = 40.
					particleSystems[i].emissionRate = particleSystemsEmissionRates[i] * SingletonComponent<HUDFPS>.instance.fps / 30f;
				}
			}
		}
	}
}
