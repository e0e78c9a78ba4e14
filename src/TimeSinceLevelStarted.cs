/*
 * Adds up scaled frame time from Start, giving the seconds since the level began.
 */
using UnityEngine;

public class TimeSinceLevelStarted : SingletonComponent<TimeSinceLevelStarted>
{
    public float time;

    void Start()
    {
        time = 0;
    }

    void Update()
    {

        time += Time.deltaTime;
    }


}
