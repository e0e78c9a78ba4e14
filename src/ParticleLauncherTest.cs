/*
 * Spawns random prefabs from launchObjects at random points inside this object's box collider, one
 * per launchevery seconds. Each new object is parented here. On-screen buttons scale the interval
 * while the game runs.
 */
using UnityEngine;

public class ParticleLauncherTest : MonoBehaviour
{
    public GameObject[] launchObjects;
    public float launchevery = 1f;
    private float sincelastlaunch;
    private BoxCollider BC;

    // Use this for initialization
    void Start()
    {
        // BC must exist; Update reads its bounds on every launch.
        BC = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        sincelastlaunch += Time.deltaTime;
        if (sincelastlaunch >= launchevery)
        {
            // This catches up after long frames. With launchevery 1 and sincelastlaunch 2.6,
            // RoundToInt gives 3 launches, and 1.4 gives 1. Mathf.RoundToInt rounds halves to
            // even, so 2.5 gives 2.
            int streakLength = Mathf.RoundToInt(sincelastlaunch / launchevery);


            for (int i = 0; i < streakLength; i++)
            {
                //Launch!
                Vector3 randomstart = randomVect(BC.bounds.min, BC.bounds.max);
                GameObject g = Instantiate(launchObjects[Random.Range(0, launchObjects.Length)], randomstart, Quaternion.identity) as GameObject;
                g.transform.parent = this.transform;
            }

            // Resetting to zero drops any leftover time instead of carrying it into the next
            // interval.
            sincelastlaunch = 0;
        }
    }

    private Vector3 randomVect(Vector3 min, Vector3 max)
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }


    void OnGUI()
    {
        // Raises the interval by 10 percent, so launches get rarer; for example, 1 becomes 1.1.
        if (GUILayout.Button("+", GUILayout.Width(100), GUILayout.Height(100)))
            launchevery *= 1.1f;

        if (GUILayout.Button("-", GUILayout.Width(100), GUILayout.Height(100)))
            launchevery *= 0.9f;

        GUILayout.Label(launchevery.ToString());

    }
}
