/*
 * Holds a count, a max and an array of particle systems, and runs in edit mode as well as play
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleCounter : MonoBehaviour {

    public int count;
    public int max;
    public ParticleSystem[] particlesystems;

}
