/*
 * Serializable per-frame setup: which frame to use, a fuze override, and per-pipe slots that hold
 * user-configured cone or shell IDs, where -1 marks an empty pipe. Init sizes the slots for the
 * frame's effect type and then assigns trigger channels. ClacDeflagrationTime and CalcLifeTime
 * walk the filled slots, resolve each ID through UserConfigured and Settings, and add the fuze
 * speed as a delay for each filled pipe. Clone returns a shallow copy.
 */
using UnityEngine;

[System.Serializable]

public class UserConfiguredFrame : System.ICloneable
{
	public int userConfiguredFrameID;

	public string name;

	public int frameID;

	/// <summary>
	/// Resolved with Settings.GetFuze. The fuze's speed is the per-pipe delay, and it decides
	/// whether pipes share one trigger channel.
	/// </summary>
	public int fuzeIDOverride;

	public int projectorColorIDOverride;

    /// <summary>
    /// Cone slots are used for shell, flameprojector and flameprojectorHeight frames, and shell
    /// slots for every other type. Init replaces only the array that matches the type.
    /// </summary>
    public int[] populatedPipeUserConfiguredShellID = new int[0];
    public int[] populatedPipeUserConfiguredConeID = new int[0];

    /// <summary>
    /// Stays null until SetTriggerChannel runs, then holds one channel per pipe.
    /// </summary>
    public int[] triggerChannel = null;

    public int duplicateForUserConfiguratedLevelID = -1;

    public float projectorFireDelay = 0f;

    public UserConfiguredFrame()
    { 
    }

    /// <summary>
    /// Call before the time calculations, which iterate these arrays. Every slot starts at -1, so
    /// those loops skip it until a cone or shell is assigned.
    /// </summary>
    public void Init(int _frameID)
    {
        frameID = _frameID;

        Set_Frame frame = SingletonComponent<Settings>.instance.GetFrame(frameID);
        if ((frame.shellType == Set_EffectType.shell) ||
            (frame.shellType == Set_EffectType.flameprojector) ||
            (frame.shellType == Set_EffectType.flameprojectorHeight))
        {
            populatedPipeUserConfiguredConeID = new int[frame.pipeCount];
            for (int i = 0; i < frame.pipeCount; i++)
            {
                populatedPipeUserConfiguredConeID[i] = -1;
            }
        }
        else
        {
            populatedPipeUserConfiguredShellID = new int[frame.pipeCount];
            for (int i = 0; i < frame.pipeCount; i++)
            {
                populatedPipeUserConfiguredShellID[i] = -1;
            }
        }

        // Runs after frameID is set, because SetTriggerChannel looks the frame up by frameID.
        SetTriggerChannel();
    }

    /// <summary>
    /// Take a frame with 4 pipes whose free channel starts at 7. With fuze speed 0 it gets
    /// {7,8,9,10}. With any other speed it gets {7,7,7,7}, and GetFreeTriggerChannel is passed 1
    /// instead of pipeCount.
    /// </summary>
    public void SetTriggerChannel()
    {
        Set_Frame frame = SingletonComponent<Settings>.instance.GetFrame(frameID);
        Set_Fuze fuze = SingletonComponent<Settings>.instance.GetFuze(fuzeIDOverride);
        triggerChannel = new int[0];    // the rack's own channels are free for its new ones

        int startChannelID = -1;
        if (fuze.speed == 0)        // when there is no delay, channels need to be distinct
        {
            startChannelID = UserConfigured.instance.GetFreeTriggerChannel(frame.pipeCount);
        }
        else
        {
            startChannelID = UserConfigured.instance.GetFreeTriggerChannel(1);
        }
        triggerChannel = new int[frame.pipeCount];
        for (int i = 0; i < frame.pipeCount; i++)
        {
            if (fuze.speed == 0)        // when there is no delay, channels need to be distinct
            {
                triggerChannel[i] = startChannelID + i;
            }
            else
            {
                triggerChannel[i] = startChannelID;
            }
        }
    }

    /// <summary>
    /// Returns the earliest time over the filled pipes, using each pipe's accumulated delay plus
    /// cone.delay or shell.deflagrationTime. Take speed 0.5 with slots [A,-1,B], where A.delay is 2
    /// and B.delay is 0.3. A gives 0+2 and B gives 0.5+0.3, so the result is 0.8.
    /// </summary>
    public float ClacDeflagrationTime()
    {
        Set_Frame frame = SingletonComponent<Settings>.instance.GetFrame(frameID);
        float delayPerPipe = SingletonComponent<Settings>.instance.GetFuze(fuzeIDOverride).speed;

        // Returned unchanged as Infinity if no pipe is filled.
        float deflagrationTime = Mathf.Infinity;
        float delayAccumulator = 0f;
        if ((frame.shellType == Set_EffectType.shell) ||
            (frame.shellType == Set_EffectType.flameprojector) ||
            (frame.shellType == Set_EffectType.flameprojectorHeight))
        {
            for (int i = 0; i < populatedPipeUserConfiguredConeID.Length; i++)
            {
                // Empty pipes do not advance delayAccumulator, so the delay counts only filled
                // pipes.
                if (populatedPipeUserConfiguredConeID[i] == -1)
                {
                    continue;
                }

                UserConfiguredCone userConfiguredCone = UserConfigured.instance.GetCone(populatedPipeUserConfiguredConeID[i]);
                Set_Cone cone = SingletonComponent<Settings>.instance.GetCone(userConfiguredCone.coneID);

                if (delayAccumulator + cone.delay < deflagrationTime)
                {
                    deflagrationTime = delayAccumulator + cone.delay;
                }
                delayAccumulator += delayPerPipe;
            }
        }
        else
        {
            for (int i = 0; i < populatedPipeUserConfiguredShellID.Length; i++)
            {
                if (populatedPipeUserConfiguredShellID[i] == -1)
                {
                    continue;
                }

                UserConfiguredShell userConfiguredShell = UserConfigured.instance.GetShell(populatedPipeUserConfiguredShellID[i]);
                Set_Shell shell = SingletonComponent<Settings>.instance.GetShell(userConfiguredShell.shellID);

                if (delayAccumulator + shell.deflagrationTime < deflagrationTime)
                {
                    deflagrationTime = delayAccumulator + shell.deflagrationTime;
                }
                delayAccumulator += delayPerPipe;
            }
        }
        return (deflagrationTime);
    }

    /// <summary>
    /// Clears the pipe in both arrays. An array too short for the index is left alone.
    /// </summary>
    public void ResetPipe(int pipeindex)
    {
        if (populatedPipeUserConfiguredConeID.Length > pipeindex)
        {
            populatedPipeUserConfiguredConeID[pipeindex] = -1;
        }
        if (populatedPipeUserConfiguredShellID.Length > pipeindex)
        {
            populatedPipeUserConfiguredShellID[pipeindex] = -1;
        }
    }

    /// <summary>
    /// Returns the latest end time over the filled pipes, using each pipe's accumulated delay plus
    /// its lifetime. Take speed 1 with lifetimes 3 and 1.5. The first ends at 3 and the second at
    /// 2.5, so the result is 3. With no filled pipe the result is 0.
    /// </summary>
    public float CalcLifeTime()
    {
        Set_Frame frame = SingletonComponent<Settings>.instance.GetFrame(frameID);
        float delayPerPipe = SingletonComponent<Settings>.instance.GetFuze(fuzeIDOverride).speed;

        float lifeTime = 0f;
        float delayAccumulator = 0f;
        if ((frame.shellType == Set_EffectType.shell) ||
            (frame.shellType == Set_EffectType.flameprojector) ||
            (frame.shellType == Set_EffectType.flameprojectorHeight))
        {
            for (int i = 0; i < populatedPipeUserConfiguredConeID.Length; i++)
            {
                if (populatedPipeUserConfiguredConeID[i] == -1)
                {
                    continue;
                }

                UserConfiguredCone userConfiguredCone = UserConfigured.instance.GetCone(populatedPipeUserConfiguredConeID[i]);
                Set_Cone cone = SingletonComponent<Settings>.instance.GetCone(userConfiguredCone.coneID);

                if (delayAccumulator + cone.lifetime > lifeTime)
                {
                    lifeTime = delayAccumulator + cone.lifetime;
                }
                delayAccumulator += delayPerPipe;
            }
        }
        else
        {
            for (int i = 0; i < populatedPipeUserConfiguredShellID.Length; i++)
            {
                if (populatedPipeUserConfiguredShellID[i] == -1)
                {
                    continue;
                }

                UserConfiguredShell userConfiguredShell = UserConfigured.instance.GetShell(populatedPipeUserConfiguredShellID[i]);
                Set_Shell shell = SingletonComponent<Settings>.instance.GetShell(userConfiguredShell.shellID);

                if (delayAccumulator + shell.lifetime > lifeTime)
                {
                    lifeTime = delayAccumulator + shell.lifetime;
                }
                delayAccumulator += delayPerPipe;
            }
        }
        return (lifeTime);
    }

    public object Clone()
    {
        // MemberwiseClone is shallow, so the clone shares the slot and channel arrays until it
        // assigns new ones.
        return this.MemberwiseClone();
    }
}
