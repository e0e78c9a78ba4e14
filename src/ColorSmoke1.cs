/*
 * Tints smoke particles red near a light source each frame. Start collects every particle system
 * in the scene once. Systems whose shader name contains "Glow" are left untouched; in all the
 * others, each particle within 30 units of lightSource is blended from its system's start color
 * toward red. Start also copies the Glow particles into lightparticles, and GetColor averages Glow
 * system colors around a point.
 */
using UnityEngine;

public class ColorSmoke1 : MonoBehaviour {

    public ParticleSystem[] ps;
    public Transform lightSource;
    /// <summary>
    /// Reusable buffer for the GetParticles and SetParticles calls in LateUpdate.
    /// </summary>
    ParticleSystem.Particle[] tmpParticle;
    ParticleSystem.Particle[] tmpParticle2;
    /// <summary>
    /// Snapshot of the Glow particles taken in Start; it isn't refreshed afterwards.
    /// </summary>
    ParticleSystem.Particle[] lightparticles;
    // Use this for initialization
    void Start ()
    {
        ps = (ParticleSystem[])FindObjectsOfType(typeof(ParticleSystem));


        // The buffer holds 2000 particles; LateUpdate grows it when a system holds more.
        tmpParticle = new ParticleSystem.Particle[2000];
        tmpParticle2 = new ParticleSystem.Particle[2000];

        System.Collections.Generic.List< ParticleSystem.Particle>collector= new System.Collections.Generic.List<ParticleSystem.Particle>();
        for (int i = 0; i < ps.Length; i++) {
            if (ps[i].renderer.sharedMaterial.shader.name.Contains("Glow"))
            {
                // Sized to the system's current particle count, so the copy holds exactly its live
                // particles.
                tmpParticle2 = new ParticleSystem.Particle[ps[i].particleCount];
                ps[i].GetParticles(tmpParticle2);
                collector.AddRange(tmpParticle2);
            }
        }
        lightparticles = collector.ToArray();
        Debug.Log(lightparticles.Length);

        // Reset to 2000 slots for GetColor, since the loop above may have left it at one system's
        // size.
        tmpParticle2 = new ParticleSystem.Particle[2000];

    }

    // Update is called once per frame
    void LateUpdate ()
    {

        for (int ii = 0; ii < ps.Length; ii++) {
            if (ps[ii].renderer.sharedMaterial.shader.name.Contains("Glow"))
            {
                continue;
            }
            // GetParticles copies only as many particles as the array holds, so the buffer grows
            // to fit the largest system.
            if (tmpParticle.Length < ps[ii].particleCount) tmpParticle = new ParticleSystem.Particle[ps[ii].particleCount];
            int partcount = ps[ii].GetParticles(tmpParticle);
            for (int i = 0; i < partcount; i++)
            {
                float distance = Vector3.Distance(lightSource.position, tmpParticle[i].position);
                if (distance < 30)
                {
                    // Closer particles get more red: at 15 units shift is 0.5, giving half start
                    // color and half red, and at 0 units the particle is pure red. Particles at 30
                    // units or more keep their color.
                    float shift = distance / 30;
                    Color col = ps[ii].startColor * shift + Color.red * (1-shift);
                    col.a = 1;
                    tmpParticle[i].color = col;

                }
            }
            ps[ii].SetParticles(tmpParticle, partcount);
        }
	}

    /// <summary>
    /// Starts from white with a divisor of 1, then adds each Glow system's start color for every
    /// particle of it within 10 units; two such particles give (white + c1 + c2) / 3. Each system
    /// is read into a 2000-slot buffer, so particles beyond that count aren't seen.
    /// </summary>
    Color GetColor(Vector3 pos)
    {
        float multiply = 1;
        Color colormix = Color.white;



        for (int ii = 0; ii < ps.Length; ii++)
        {
            if (!ps[ii].renderer.sharedMaterial.shader.name.Contains("Glow"))
            {
                continue;
            }

            int partcount2 = ps[ii].GetParticles(tmpParticle2);
            for (int i = 0; i < partcount2; i++)
            {
                float dist = Vector3.Distance(pos, tmpParticle2[i].position);
                if (dist < 10)
                {
                    colormix += ps[ii].startColor;
                    multiply++;
                }
            }
        }

        return colormix / multiply;
    }

}
