/*
 * Drives one fired shell from launch to removal. Init looks up the shell's configuration, gives
 * the Rigidbody its launch velocity, attaches the optional launch effect and schedules Deflagrate
 * after the configured time with random jitter. Deflagrate stops the launch effect, spawns the
 * burst effects and a light, and starts CheckDie, which destroys the object once no tracked
 * particle system is alive. Update delays each sound by a short timer and picks the launch or
 * burst sound from the init and deflag flags, while FixedUpdate adds random force and torque on
 * every physics step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]

/// <summary>
/// Shell script. Has all logic for the Shell object used in the Game.
/// </summary>
public class Shell : MonoCached
{
    public int userConfiguredShellID;
    UserConfiguredShell userConfiguredShell;
    Set_Shell set_Shell;
    /// <summary>
    /// CheckDie waits on these effects; an entry destroyed elsewhere counts as finished.
    /// </summary>
    public List<ParticleSystem> spawnedParticleSystems = new List<ParticleSystem>();
    ParticleSystem forceSpawnedParticleSystem;
    AudioSource audioSource;
    Light deflagrationLight;
    Transform smokeTrail;
    /// <summary>
    /// A value of -1 means the sound timer is idle; from 0 it counts up in Update until the pending
    /// sound plays.
    /// </summary>
    float time = -1;
    
    /// <summary>
    /// init and deflag choose which sound Update plays when the timer fires: the launch sound after
    /// Init, the burst sound after Deflagrate.
    /// </summary>
    bool init;
    bool deflag;
    public void Start()
    {
        cachedSphereCollider.radius = 0.5f;
    }
    [ContextMenu("Init")]
    public void InitTest()
    {
        Init(0, Vector3.up);
    }
    /// <summary>
    /// Inits this instance.
    /// </summary>
    public void Init(int _userConfiguredShellID, Vector3 _startDir)
    {
        // Get audioSource and set Volume
        audioSource = cachedGameObject.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        // A minDistance of 500 keeps the sound at full volume within 500 units.
        audioSource.minDistance = 500;
        if (GUI_Options.instance != null)
        {
            audioSource.volume = GUI_Options.instance.CalcEffectAudio();
        }
        // Get Data References
        userConfiguredShellID = _userConfiguredShellID;
        userConfiguredShell = UserConfigured.instance.GetShell(userConfiguredShellID);
        // Both lookups must succeed; if either returns null, later reads of set_Shell throw.
        set_Shell = SingletonComponent<Settings>.instance.GetShell(userConfiguredShell.shellID);

        // Enable gravity

        cachedRigidbody.useGravity = true;

        // Spawn Prefab for flame up
        SpawnForceSpawnPrefab();

        // Invoke Deflagration
        Invoke("Deflagrate", set_Shell.deflagrationTime * Random.Range(1.0f - set_Shell.deflagrationTimeRandomPercent, 1.0f + set_Shell.deflagrationTimeRandomPercent));
        // Calculate force velocity from Deflagration Height and Time

        InitialForce(_startDir);

        // init
        time = 0;
        // Resetting the timer makes Update play the launch sound once more than 0.015 s has
        // passed.
        init = true;
        deflag = false;
    }

    private void PlayAudio()
    {
        if (!set_Shell.isVulcan)
        {
            audioSource.loop = false;
            KaliberEffectSound effectSounds = SingletonComponent<Settings>.instance.soundsettings.GetSoundForEffect(set_Shell.shellType);
            if (effectSounds != null)
            {
                audioSource.clip = effectSounds.GetRandomFireSound();
            }
            audioSource.Play();
        }
        else
        {
            audioSource.loop = true;
            audioSource.clip = SingletonComponent<Settings>.instance.soundsettings.vulcan;
            audioSource.Play();
        }
    }

    private void InitialForce(Vector3 _startDir)
    {
        // Set Force vector
        cachedTransform.forward = _startDir.normalized;
        // This is the vertical speed that reaches deflagrationHeight exactly at deflagrationTime
        // under a gravity of 9.81, from h = v t - 4.905 t²; h 100 and t 2 give (100 + 19.62) / 2 =
        // 59.81. deflagrationTime must not be 0.
        float minStartVelocity = (set_Shell.deflagrationHeight + 4.905f * set_Shell.deflagrationTime * set_Shell.deflagrationTime) / set_Shell.deflagrationTime;
        // This speed's peak is exactly deflagrationHeight, from v² = 2 g h; h 100 gives about
        // 44.29.
        float maxStartVelocity = Mathf.Sqrt(2 * 9.81f * set_Shell.deflagrationHeight);
        // The speed is drawn from the range the two values span, so the burst height varies from
        // shot to shot.
        float startSpeed = Random.Range(minStartVelocity, maxStartVelocity);
        cachedRigidbody.velocity = cachedTransform.forward * startSpeed;
    }
    /// <summary>
    /// Spawns the force spawn prefab.
    /// </summary>
    private void SpawnForceSpawnPrefab()
    {
        if (set_Shell.forceSpawnPrefab != null)
        {

            GameObject force = Instantiate(set_Shell.forceSpawnPrefab, cachedTransform.position, Quaternion.identity) as GameObject;
            Transform forceTransform = force.transform;
            // The launch effect is parented at the shell's origin so that it follows the shell in
            // flight.
            forceTransform.parent = cachedTransform;
            forceTransform.localPosition = Vector3.zero;
            forceSpawnedParticleSystem = force.GetComponent<ParticleSystem>();
            // Tracking it lets CheckDie wait for its particles; the prefab needs a ParticleSystem
            // on its root object.
            spawnedParticleSystems.Add(forceSpawnedParticleSystem);
            SingletonComponent<LevelSpecificInstances>.instance.AddParticleSystems(forceSpawnedParticleSystem.GetComponentsInChildren<ParticleSystem>(true));

        }

    }

    private void StartMove(Vector3 _dir, Vector3 _velocity)
    {
        cachedTransform.forward = _dir;
        cachedRigidbody.velocity = _velocity;
    }

    /// <summary>
    /// Deflagrate this instance.
    /// </summary>
    void Deflagrate()
    {
        // Turn of particleSystem spawned into the shell
        if (forceSpawnedParticleSystem != null)
        {
            // Stops new particles but lets the live ones finish, so the launch effect can die out
            // and let CheckDie remove the shell.
            forceSpawnedParticleSystem.emissionRate = 0;
            forceSpawnedParticleSystem.loop = false;
        }

        // Spawn objects in arrays
        if (set_Shell.deflagrationSpawnObjects.Length != 0)
        {
            for (int i = 0; i < set_Shell.deflagrationSpawnObjects.Length; i++)
            {

                SpawnDeflagrationObject(i);
            }
        }
        // Restarts the sound timer with deflag set so that Update plays the burst sound; clearing
        // init keeps the launch sound from playing again.
        time = 0;
        deflag = true;
        init = false;
        SpwanLights();
        StartCoroutine(CheckDie());
    }

    private void PlayCrackling()
    {
        if (!set_Shell.isVulcan)
        {
            audioSource.loop = false;
            KaliberEffectSound effectSounds = SingletonComponent<Settings>.instance.soundsettings.GetSoundForEffect(set_Shell.shellType);
            if (effectSounds != null)
            {
                audioSource.clip = effectSounds.GetRandomDeflagrationSound();
            }
            audioSource.Play();

            if (set_Shell.hasCracklingSound == true)
            {
                StartCoroutine(StartCracklingSound());

            }
        }
    }


    private void SpwanLights()
    {
        Light newLight = cachedGameObject.AddComponent<Light>();
        newLight.type = LightType.Point;
        newLight.range = 350;
        newLight.intensity = 0.0f;
        Color lightColor = Color.white;
        // Only the first effect color sets the light, so effectcolors must not be empty; colors
        // not listed give white.
        switch (set_Shell.effectcolors[0])
        {
            case EffectColors.blue:
                lightColor = Color.blue;
                break;
            case EffectColors.brocade:
                lightColor = Color.yellow;
                break;
            case EffectColors.gold:
                lightColor = Color.yellow;
                break;
            case EffectColors.green:
                lightColor = Color.green;
                break;
            case EffectColors.red:
                lightColor = Color.red;
                break;
            case EffectColors.silver:
                lightColor = Color.grey;
                break;
            default:
                lightColor = Color.white;
                break;
        }
        newLight.color = lightColor;
        deflagrationLight = newLight;
        StartCoroutine(AnimateDeflagrationLight());
    }

    IEnumerator AnimateDeflagrationLight()
    {
        float elapsed = 0;
        while (true)
        {
            // The curve is read on a time scaled by deflagrationTime: with a deflagrationTime of
            // 4, it is evaluated at 0.5 two seconds after the burst. The loop runs until the shell
            // is destroyed.
            deflagrationLight.intensity = Settings.instance.deflagrationLightAnimation.Evaluate(elapsed / set_Shell.deflagrationTime);
            elapsed += Time.deltaTime;
            yield return 0;
        }
    }
    IEnumerator MoveSmokeTrail()
    {
        while (true)
        {
            smokeTrail.position = cachedTransform.position;
            yield return 0;
        }
    }
    /// <summary>
    /// Spawns the deflagration object.
    /// </summary>
    /// <param name="_index">_index.</param>
    void SpawnDeflagrationObject(int _index)
    {
        if (set_Shell.deflagrationSpawnObjects[_index] == null)
        {
            return;
        }
        GameObject newEffect = Instantiate(set_Shell.deflagrationSpawnObjects[_index].prefab, cachedTransform.position, Quaternion.identity) as GameObject;
        ParticleSystem newParticleSystem = newEffect.GetComponent<ParticleSystem>();
        // Only effects with a ParticleSystem on their root are parented and tracked; others stay
        // at the burst point, and CheckDie does not wait for them.
        if (newParticleSystem != null)
        {
            Transform newEffectTransform = newEffect.transform;
            newEffectTransform.parent = cachedTransform;
            newEffectTransform.localPosition = Vector3.zero;
        }
        if (newParticleSystem != null)
        {
            spawnedParticleSystems.Add(newParticleSystem);
            SingletonComponent<LevelSpecificInstances>.instance.AddParticleSystems(newParticleSystem.GetComponentsInChildren<ParticleSystem>(true));
        }
    }
    /// <summary>
    /// Applies the wind force.
    /// </summary>
    /// <param name="windForce">Wind force.</param>
    public void ApplyWindForce(Vector3 windForce)
    {
        // Uses ForceMode.Force, so the push acts only on the current physics step.
        cachedRigidbody.AddForce(windForce);
    }
    /// <summary>
    /// Checks if all child particle systems have finished. If so destroyes the object
    /// </summary>
    IEnumerator CheckDie()
    {
        while (true)
        {
            bool oneIsAlive = false;

            // Stops at the first living system; null or destroyed entries count as finished.
            for (int i = 0; i < spawnedParticleSystems.Count; i++)
            {
                if (spawnedParticleSystems[i] != null)
                {
                    if (spawnedParticleSystems[i].IsAlive() == true)
                    {
                        oneIsAlive = true;
                        break;
                    }
                }
            }
            // With nothing tracked, the shell is destroyed on the first check, right at
            // deflagration; destroying the object also ends this coroutine.
            if (oneIsAlive == false)
            {
                Destroy(gameObject);
            }
            // Checks twice a second, so removal can lag the last particle by up to half a second.
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
        // For example, at 60 fps the first Update after a reset raises time to about 0.0167; the
        // next Update passes 0.015, plays the sound and sets time back to -1.
        if (time > 0.015f)
        {
            time = -1;
            if (init)
            {
                PlayAudio();
            }
            if (deflag)
            {
                PlayCrackling();
            }
            deflag = false;
            init = false;
        }
        else if (time >= 0)
        {
            time += Time.deltaTime;
        }

    }

    void FixedUpdate()
    {
        // Each force component lies between -20 and 20 and each torque component between -100 and
        // 100, picked anew on every physics step.
        cachedRigidbody.AddForce(RandomVector(Vector3.one * 20));
        cachedRigidbody.AddTorque(RandomVector(Vector3.one * 100), ForceMode.Force);
    }
    Vector3 RandomVector(Vector3 _range)
    {
        return new Vector3(Random.Range(-_range.x, _range.x), Random.Range(-_range.y, _range.y), Random.Range(-_range.z, _range.z));
    }

    IEnumerator StartCracklingSound()
    {

        // Polls every frame until the burst clip ends, then plays the crackling clip once.
        while (audioSource.isPlaying)
        {
            yield return 0;

        }

        audioSource.clip = SingletonComponent<Settings>.instance.soundsettings.crackling;
        audioSource.loop = false;
        audioSource.Play();


    }
}
