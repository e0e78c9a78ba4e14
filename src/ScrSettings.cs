/*
 * Holds the game's configured shells, frames, cones, fuzes, directions, levels, tracks, colors and
 * sound settings as a scene singleton, and looks up entries by ID, name or type. Each lookup scans
 * its array in order and returns the first match, or logs an error and returns null. At Start it
 * computes the largest deflagration time, delay and lifetime, which maxTimeShells and maxTimeCones
 * then expose. The file also defines a random picker for each effect type's sounds, and a
 * component that removes later copies of its persistent GameObject.
 */
using UnityEngine;

public class Settings : SingletonComponent<Settings>  
{
    public Set_Shell[] shells;
    public Set_Frame[] frames;
    public Set_Cone[] cones;
    public Set_Fuze[] fuzeTypes;
    public Set_Direction[] dirTypes;
    public Set_Level[] levels;
    public Set_Track[] tracks;
    public Set_Color[] colors;

    public Set_HelpScreenEntry[] helpScreenEntries; 

    public Set_Sound soundsettings;
    public Set_Cone previewNone;
    public AnimationCurve deflagrationLightAnimation;


    public GameObject selectionPrefab;
    /// <summary>
    /// The maxima are computed only once, here, so the max time properties read 0 until Start has
    /// run and ignore later edits to the shells or cones arrays.
    /// </summary>
    void Start()
    {
        CalcMaxTime();
    }
    /// <summary>
    /// All four start at 0, so entries with negative values never lower them and an empty array
    /// leaves them at 0.
    /// </summary>
    private float maxStartTimeShells;
    private float maxStartTimeCones;
    private float maxlifetimeShells;
    private float maxlifetimeCones;
    /// <summary>
    /// Returns the larger of the two maxima, not their sum: a longest deflagrationTime of 3 and a
    /// longest lifetime of 5 give 5.
    /// </summary>
    public float maxTimeShells
    {
        get
        {
            if (maxStartTimeShells > maxlifetimeShells)
            {
                return maxStartTimeShells;
            }
            else
            {
                return maxlifetimeShells;
            }
        }
    }

    public float maxTimeCones
    {
        get
        {
            if (maxStartTimeCones > maxlifetimeCones)
            {
                return maxStartTimeCones;
            }
            else
            {
                return maxlifetimeCones;
            }

        }
    }

    /// <summary>
    /// Inspector context-menu helper that logs each shell whose deflagration spawn objects use a
    /// prefab with the given text in its name. It changes nothing.
    /// </summary>
    [ContextMenu("Turn")]
    void TurnDynamic()
    {
        Debug.Log("Turning");
        foreach (Set_Shell _Shell in shells)
        {
            foreach (Set_DeflagrationObject def in _Shell.deflagrationSpawnObjects)
            {
                if (def.prefab.name.Contains("SchweifBrocadePC"))
                {
                    Debug.Log(def.prefab.name + " in " + _Shell.name);
                }
            }
        }
    }
    /// <summary>
    /// Linear scan in which the first entry wins when IDs repeat; a missing ID logs an error and
    /// returns null, so callers must handle null. The other lookups below follow the same pattern.
    /// </summary>
    public Set_Shell GetShell(int id)
    {
        for (int i = 0; i < shells.Length; i++)
        {
            if (shells[i].shellID == id)
            {
                return shells[i];
            }
        }
        Debug.LogError("Could not Find Set_Shell with ID " + id);
        return null;
    }

    public Set_Frame GetFrame(int id)
    {
        for (int i = 0; i < frames.Length; i++)
        {
            if (frames[i].frameID == id)
            {
                return frames[i];
            }
        }
        Debug.LogError("Could not Find Set_Frame with ID " + id);
        return null;
    }

    public Set_Cone GetCone(int id)
    {
        for (int i = 0; i < cones.Length; i++)
        {
            if (cones[i].coneID == id)
            {
                return cones[i];
            }
        }
        Debug.LogError("Could not Find Set_Cone with ID " + id);
        return null;
    }

    public Set_Fuze GetFuze(int id)
    {
        for (int i = 0; i < fuzeTypes.Length; i++)
        {
            if (fuzeTypes[i].fuzeID == id)
            {
                return fuzeTypes[i];
            }
        }
        Debug.LogError("Could not Find Set_Fuze with ID " + id);
        return null;
    }

    /// <summary>
    /// Matches the fuze name by exact, case-sensitive string equality.
    /// </summary>
    public Set_Fuze GetFuze(string name)
    {
        for (int i = 0; i < fuzeTypes.Length; i++)
        {
            if (fuzeTypes[i].name == name)
            {
                return fuzeTypes[i];
            }
        }
        Debug.LogError("Could not Find Set_Fuze with name " + name);
        return null;
    }

    public Set_Direction GetDir(Set_Direction.Set_DirType dirType)
    {
        for (int i = 0; i < dirTypes.Length; i++)
        {
            if (dirTypes[i].dirType == dirType)
            {
                return dirTypes[i];
            }
        }
        Debug.LogError("Could not Find Set_Direction with  " + dirType);
        return null;
    }

    public Set_Level GetLevel(int id)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (levels[i].levelID == id)
            {
                return levels[i];
            }
        }
        Debug.LogError("Could not Find Set_Level with ID " + id);
        return null;
    }

    public Set_Track GetTrack(string _name)
    {

        for (int i = 0; i < tracks.Length; i++)
        {
            if (tracks[i].name == _name)
            {
                return tracks[i];
            }
        }
        // The error also reports the track count, which shows when the list is empty.
        Debug.LogError("Could not Find Set_Track with name " + _name + " Tracklist = " + tracks.Length);
        return null;

    }

    /// <summary>
    /// Each maximum is tracked on its own, so they can come from different entries: shells with
    /// (time 2, lifetime 8) and (time 5, lifetime 3) give a start maximum of 5, a lifetime maximum
    /// of 8 and a maxTimeShells of 8.
    /// </summary>
    void CalcMaxTime()
    {
        for (int i = 0; i < shells.Length; i++)
        {
            if (shells[i].deflagrationTime > maxStartTimeShells)
            {
                maxStartTimeShells = shells[i].deflagrationTime;
            }
            if (shells[i].lifetime > maxlifetimeShells)
            {
                maxlifetimeShells = shells[i].lifetime;
            }
        }

        for (int i = 0; i < cones.Length; i++)
        {
            if (cones[i].delay > maxStartTimeCones)
            {
                maxStartTimeCones = cones[i].delay;
            }
            if (cones[i].lifetime > maxlifetimeCones)
            {
                maxlifetimeCones = cones[i].lifetime ;
            }
        }
    }
    [ContextMenu("Debug log descriptons set shells")]
    void DebugLogDescriptionsShells()
    {
        // Builds one log entry with one description per line, ending in a newline.
        string log = string.Empty;
        foreach (Set_Shell shell in shells)
        {
            log += shell.description;
            log += "\n";
        }

        Debug.Log(log);
    }

    [ContextMenu("Debug log descriptons set cones")]
    void DebugLogDescriptionsCones()
    {
        string log = string.Empty;
        foreach (Set_Cone cone in cones)
        {
            log += cone.description;
            log += "\n";
        }

        Debug.Log(log);
    }
}


[System.Serializable]
public class KaliberEffectSound
{
    public Set_EffectType effectType;
    public AudioClip[] fireSounds;
    public AudioClip[] deflagrationSounds;

    public AudioClip GetRandomFireSound()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be picked; the array must not be empty, since index 0 is read when Length is 0.
        return fireSounds[Random.Range(0, fireSounds.Length)];
    }

    public AudioClip GetRandomDeflagrationSound()
    {
        return deflagrationSounds[Random.Range(0, deflagrationSounds.Length)];
    }
}

/// <summary>
/// Keeps its GameObject alive across scene loads and destroys any later copy.
/// </summary>
public class SettingsDoublicateCheck : MonoBehaviour
{
    void OnEnable()
    {
        DontDestroyOnLoad(gameObject);

        // The count includes this object, so a count above one means a persistent copy already
        // exists, and this newer one is destroyed at the end of the frame.
        Object[] settingsScripts = FindObjectsOfType(typeof(SettingsDoublicateCheck));

        if (settingsScripts.Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
