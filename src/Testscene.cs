/*
 * Test driver: pressing F initializes a random test frame and ignites all of its pipes.
 */
using UnityEngine;

public class Testscene : MonoBehaviour {
    public Frame[] testFrame;
    /// <summary>
    /// A value of -1 means a random user-configured frame ID is picked on each press; any other
    /// value is used as given.
    /// </summary>
    public int userConfiguratedFrameID = -1;
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown("f"))
        {
            RandomFrameSetAndFire();
        }
    }
    void RandomFrameSetAndFire()
    {
        int frameID = userConfiguratedFrameID;
        if (userConfiguratedFrameID == -1)
        {
            frameID = UserConfigured.instance.frames[Random.Range(0, UserConfigured.instance.frames.Length)].userConfiguredFrameID;
        }

        // The test Frame is picked separately from the user-configured frame ID.
        int frameIndex = Random.Range(0, testFrame.Length);
        Debug.Log(frameIndex);
        testFrame[frameIndex].Init(frameID, -1, false);

        for (int i = 0; i < testFrame[frameIndex].pipes.Length; i++)
        {

            testFrame[frameIndex].pipes[i].InFlame();
        }

    }

}
