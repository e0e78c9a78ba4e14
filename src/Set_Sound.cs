/*
 * Serializable sound set: vulcan, crackling and menu clips, plus one sound group per effect type.
 */
using UnityEngine;
[System.Serializable]
public class Set_Sound
{
    public AudioClip vulcan;
    public AudioClip crackling;
    public AudioClip backGroundMenu;
	public AudioClip backGroundMenuPlacement;
    public KaliberEffectSound[] kaliberSoundEffects;

    /// <summary>
    /// Linear scan that returns the first group for the type; a miss only logs a plain message and
    /// returns null, which Shell checks before it uses the result.
    /// </summary>
    public KaliberEffectSound GetSoundForEffect(Set_EffectType _effectType)
    {
        for (int i = 0; i < kaliberSoundEffects.Length; i++)
        {
            if (kaliberSoundEffects[i].effectType == _effectType)
            {
                return kaliberSoundEffects[i];
            }
        }
        Debug.Log("Could not get Sound for " + _effectType);
        return null;
    }
}
