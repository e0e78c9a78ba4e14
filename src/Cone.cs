/*
 * Spawns and runs one particle effect with its sound. Init picks the effect settings, spawns the
 * particle prefab as a child and starts Die. Die polls the particles every half second, stops them
 * once the duration passes and destroys the object when they finish. Update starts the sound once,
 * shortly after Init. Flame effects swap to a fireball prefab near the end, before the object
 * goes.
 */
using UnityEngine;
using System.Collections;

public class Cone : MonoCached {

	public int userConfiguredConeID;
	private UserConfiguredCone userConfiguredCone;
	private Set_Cone setCone;

	private GameObject instance;

	private ParticleSystem psInstance;

	public float duration;

	private bool flame;

	private AudioSource audioSource;

	private bool dummy;
	
	private float time = -1;

	/// <summary>
	/// With none set, the preview settings are used and no AudioSource is created; time stays -1,
	/// so Update never calls PlayAudio for a preview.
	/// </summary>
	public void Init(int _userConfiguredConeID, float _lifeTime = 0, bool none = false){
		if(!none){
			audioSource = cachedGameObject.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.minDistance = 500;
			if(SingletonComponent<GUI_Options>.instance != null){
				audioSource.volume = SingletonComponent<GUI_Options>.instance.CalcEffectAudio();
			}
			
			userConfiguredConeID = _userConfiguredConeID;
			userConfiguredCone = UserConfigured.instance.GetCone(_userConfiguredConeID);
			setCone = SingletonComponent<Settings>.instance.GetCone(userConfiguredCone.coneID);
			flame = setCone.shellType == Set_EffectType.flameprojector || setCone.shellType == Set_EffectType.flameprojectorHeight;
			SpawnPrefab();
			duration = _lifeTime;
			// A _lifeTime of 0, the default, falls back to the lifetime in the cone's settings.
			if(duration == 0){
				duration = setCone.lifetime;
			}
			StartCoroutine(Die());
			// Setting time to 0 arms Update, which starts the sound on the first frame after more
			// than 0.015 s have passed.
			time = 0;
		}
		else{
			userConfiguredConeID = _userConfiguredConeID;
			userConfiguredCone = UserConfigured.instance.GetCone(_userConfiguredConeID);
			setCone = SingletonComponent<Settings>.instance.previewNone;
			SpawnPrefab();
			duration = _lifeTime;
			if(duration == 0){
				duration = setCone.lifetime;
			}
			StartCoroutine(Die());
		}
	}
	private void PlayAudio(){
		if(!setCone.isVulcan){
			audioSource.loop = false;
			KaliberEffectSound effectsound = SingletonComponent<Settings>.instance.soundsettings.GetSoundForEffect(setCone.shellType);
			if(effectsound != null){
				audioSource.clip = effectsound.GetRandomFireSound();
			}
			audioSource.Play();
			// The crackling waits for the fire sound to finish, then plays once.
			if(setCone.hasCracklingSound){
				StartCoroutine(StartCracklingSound());
			}
		}
		else{
			audioSource.loop = true;
			audioSource.clip = SingletonComponent<Settings>.instance.soundsettings.vulcan;
			audioSource.Play();
		}
	}
	private void Update(){
		if(time > 0.015f){
			time = -1;
			PlayAudio();
		}
		else if(time >= 0){
			time += Time.deltaTime;
		}
	}
	
	IEnumerator StartCracklingSound(){
		while(audioSource.isPlaying){
			yield return null;
		}
		audioSource.clip = SingletonComponent<Settings>.instance.soundsettings.crackling;
		audioSource.loop = false;
		audioSource.Play();
	}
	public void SpawnPrefab(){
		// Non-flame effects get a random tilt of up to 5 degrees about local X and Z; flame jets
		// keep the cone's exact rotation.
		Quaternion tmpRot = cachedTransform.rotation * RandomRot();
		if(flame){
			tmpRot = cachedTransform.rotation;
		}
		instance = Object.Instantiate(setCone.deflagrationPrefab,cachedTransform.position, tmpRot) as GameObject;
		instance.transform.parent = cachedTransform;
		psInstance = instance.GetComponent<ParticleSystem>();
		// Parenting ties the effect's lifetime to this object, and every child particle system,
		// inactive ones included, is handed to LevelSpecificInstances.
		SingletonComponent<LevelSpecificInstances>.instance.AddParticleSystems(psInstance.GetComponentsInChildren<ParticleSystem>(true));
	}
	
	public void SpawnFlamePrefab(){
		if(setCone.fireBallPrefab){
			instance = Object.Instantiate(setCone.fireBallPrefab,cachedTransform.position, cachedTransform.rotation) as GameObject;
			instance.transform.parent = cachedTransform;
			// Die follows the fireball's particles from here on, so the object lasts as long as
			// they do.
			psInstance = instance.GetComponent<ParticleSystem>();
			psInstance.playbackSpeed = 2.0f;
		}
		// Clearing flame stops Die from spawning another fireball and lets it destroy the object
		// once the particles end, with or without a fireball prefab.
		flame = false;
	}
	
	IEnumerator Die(){
		float lifetime = 0;
		
		while(cachedGameObject){
			if(psInstance.IsAlive()){
				// For a duration of 2, lifetime reads 0.5, 1, 1.5, 2 and 2.5 after each tick, and
				// the particles stop on the 2.5 tick. A flame still alive gets its fireball once
				// lifetime exceeds 3.25 at the start of a tick.
				if(flame && lifetime > duration + 1.25f){
					SpawnFlamePrefab();
				}
				lifetime+= 0.5f;
				// Only the tick that passes the duration stops the particles and fades the sound.
				if(lifetime>duration && lifetime-0.5f<=duration){
					psInstance.Stop();
					StartCoroutine(MuteSound());
				}
			}
			else if(flame){
				SpawnFlamePrefab();
			}
			else{
				Destroy(cachedGameObject);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	IEnumerator MuteSound(){
		if(audioSource != null){
			// Volume drops by the frame time on each frame, so a full volume of 1 fades out in
			// about a second.
			while(audioSource.volume > 0){
				audioSource.volume -= Time.deltaTime;
				yield return null;
			}
		}	
	}

	private Quaternion RandomRot(){
		float rotRange = 5.0f;
		Quaternion QuatOffset = Quaternion.AngleAxis(Random.Range(-rotRange,rotRange),Vector3.right) * Quaternion.AngleAxis(Random.Range(-rotRange,rotRange),Vector3.forward);
		return QuatOffset;
	}
}
