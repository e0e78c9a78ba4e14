/*
 * Scores a user-built level with three star ratings: how much of the song's beat strength the
 * triggers hit, how close the mix of effect heights is to a mostly-low target, and how many
 * effects were used relative to song length. GetPoints runs the three in a fixed order. That order
 * matters because GetEffectVariationPoints reads effectsUsedTotal, which only
 * GetEffectHightsPoints fills in. Beat scoring reads the peak list in Beatdetect after asking it
 * to analyse the level's song clip, and clears that list when done.
 */
using UnityEngine;

public class CalcPoints : SingletonComponent<CalcPoints>
{

    //beatpoints
    public float beatPointsTotal;
    public float beatPointsAchieved;

    public int beatPointStars;

    /// <summary>
    /// Fractions of the total peak strength needed for each star count, checked from the highest
    /// down.
    /// </summary>
    float set_BeatPointPercent_ThreeStars = 0.6f;
    float set_BeatPointPercent_TwoStars = 0.2f;
    float set_BeatPointPercent_OneStars = 0.1f;

    //effects
    public int effectsTotal;
    public int effectsUsedTotal;

    public int effectsLow;
    public int effectsMedium;
    public int effectsHigh;

    public float effectsMedian;

    public int effectHightStars;
    public int effectVariationStars;

    /// <summary>
    /// Target shares of low, medium and high effects; they sum to 1, and GetEffectHightsPoints
    /// scores the summed distance from them.
    /// </summary>
    float set_EffectHights_lowDeviance = 0.8f;
    float set_EffectHights_mediumDeviance = 0.15f;
    float set_EffectHights_highDeviance = 0.05f;


    /// <summary>
    /// Scales how much of the length-based usage target counts as full marks in
    /// GetEffectVariationPoints; the two-star border is half of that.
    /// </summary>
    public float set_EffectVariation_borderPercentageMod = 0.9f;

    public void GetPoints()
    {

        GetBeatPoints();

        GetEffectHightsPoints();
        GetEffectVariationPoints();

        Debug.Log("beatpoints achived " + beatPointsAchieved / beatPointsTotal);
    }

    public void GetBeatPoints()
    {
        Beatdetect.scale = 1.3f;
        Beatdetect.GetUpsetsOnly(SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip);

        // Both sums are reset so that repeated calls don't add up.
        beatPointsTotal = 0;
        beatPointsAchieved = 0;

        foreach(float peak in Beatdetect.peaks)
        {
            beatPointsTotal += peak;
        }

        // Each trigger adds the peaks within a quarter second either side of its start time.
        // Triggers less than half a second apart share peaks, which then count once per trigger,
        // so the ratio can pass 1.
        foreach(UserConfiguredTimeTrigger trigger in SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers)
        {
            beatPointsAchieved +=GetBeatPointsInRange(trigger.startTime);
        }


        // Example: a total of 50 and an achieved 12 give 0.24, which is below 0.6 but at least
        // 0.2, so 2 stars. With no peaks both sums are 0, and 0/0 is NaN in float division, so
        // every comparison fails and the else branch gives 0 stars.
        if(beatPointsAchieved/beatPointsTotal >= set_BeatPointPercent_ThreeStars)
        {
            beatPointStars = 3;

        }
        else if(beatPointsAchieved / beatPointsTotal < set_BeatPointPercent_ThreeStars && beatPointsAchieved / beatPointsTotal >= set_BeatPointPercent_TwoStars)
        {
            beatPointStars = 2;

        }
        else if(beatPointsAchieved / beatPointsTotal < set_BeatPointPercent_TwoStars && beatPointsAchieved / beatPointsTotal >= set_BeatPointPercent_OneStars)
        {
            beatPointStars = 1;

        }
        else
        {
            beatPointStars = 0;

        }


        // Emptied after scoring, so every range above must be summed before this line.
        Beatdetect.peaks.Clear();
    
    }




    /// <summary>
    /// Turns a trigger time into a window of peak indices from 0.25 s before it to 0.25 s after it;
    /// for example, a trigger at 2.0 s sums from the index for 1.75 s to the index for 2.25 s. The
    /// start is raised to 0 and the end lowered to the last index, so windows at the song's edges
    /// stay in the list. With an empty list the end becomes -1 and nothing is summed.
    /// </summary>
    private float GetBeatPointsInRange(float time)
    {
        int from = Beatdetect.GetTimeIndex(time - 0.25f);

        if(from<0)
        { 
            from = 0;
        }


        int to = Beatdetect.GetTimeIndex(time + 0.25f);

            if(to >= Beatdetect.peaks.Count)
            {
                to = Beatdetect.peaks.Count-1;
            }


            return GetBeatPointsInRange(from, to);
    }
    
    /// <summary>
    /// Sums peaks from start to end inclusive; when end is below start the loop doesn't run and 0
    /// is returned.
    /// </summary>
    private float GetBeatPointsInRange(int start, int end)
    {
        float points = 0;
        for (int i = start; i <= end; i++)
        {
            points += Beatdetect.peaks[i];
        }


        return points;
    }



    /// <summary>
    /// Each trigger counts through one branch only: its cone if it has one, else its shell, else
    /// every non-empty pipe of its frame, so a frame with several populated pipes adds several
    /// effects. An ID of -1 marks an empty slot.
    /// </summary>
    public void GetEffectHightsPoints()
    {
        effectHightStars = 0;

        effectsLow = effectsMedium = effectsHigh = 0;
        effectsUsedTotal = 0;
        foreach (UserConfiguredTimeTrigger trigger in SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers)
        {
            if(trigger.userConfiguredConeID != -1)
            {
                // The trigger's ID first resolves to the user's configured cone, whose coneID then
                // picks the cone definition in Settings that holds the effect type.
                Set_Cone cone = SingletonComponent<Settings>.instance.GetCone(UserConfigured.instance.GetCone(trigger.userConfiguredConeID).coneID);
                AddToHight(cone.shellType);
            }
            else if(trigger.userConfiguredShellID!=-1)
            { 
                Set_Shell shell = SingletonComponent<Settings>.instance.GetShell(UserConfigured.instance.GetShell(trigger.userConfiguredShellID).shellID);
                AddToHight(shell.shellType);
            }
            else
            {
                UserConfiguredFrame frame = UserConfigured.instance.GetFrame(trigger.userConfiguredFrameID);

                for (int i = 0; i < frame.populatedPipeUserConfiguredConeID.Length; i++)
                {
                    if (frame.populatedPipeUserConfiguredConeID[i] != -1)
                    {
                        Set_Cone cone = SingletonComponent<Settings>.instance.GetCone(UserConfigured.instance.GetCone(frame.populatedPipeUserConfiguredConeID[i]).coneID);
                        AddToHight(cone.shellType);
                    }
                }


                for (int i = 0; i < frame.populatedPipeUserConfiguredShellID.Length; i++)
                {
                    if (frame.populatedPipeUserConfiguredShellID[i] != -1)
                    {
                        Set_Shell shell = SingletonComponent<Settings>.instance.GetShell(UserConfigured.instance.GetShell(frame.populatedPipeUserConfiguredShellID[i]).shellID);
                        AddToHight(shell.shellType);
                    }
                }
            }

        }

        effectsMedian = effectsUsedTotal / 3f;
     
        // Share of each height bucket. Types outside the buckets still count in effectsUsedTotal,
        // so the shares can sum below 1. With no effects used the shares are NaN, every star test
        // fails, and effectHightStars keeps the 0 set at the start.
        float effectsLowUsed = (float)effectsLow / effectsUsedTotal;
        float effectsMediumUsed = (float)effectsMedium / effectsUsedTotal;
        float effectsHighUsed = (float)effectsHigh / effectsUsedTotal;

        // Summed distance from the target mix. Example: 8 low, 2 medium and 0 high out of 10 give
        // shares of 0.8, 0.2 and 0, so the distance is 0 + 0.05 + 0.05 = 0.1, which is under 0.15
        // and earns 3 stars.
        float abw = Mathf.Abs(effectsLowUsed-set_EffectHights_lowDeviance) + Mathf.Abs(effectsMediumUsed - set_EffectHights_mediumDeviance) + Mathf.Abs(effectsHighUsed - set_EffectHights_highDeviance);


        // A smaller distance from the target mix gives more stars, so a mix close to mostly low
        // effects scores 3.
        if(abw<0.15f)
        {
            effectHightStars = 3;
        }
        else if(abw>=0.15f && abw<0.4f)
        {
            effectHightStars = 2;
        }
        else if(abw>=0.4f)
        {
            effectHightStars = 1;
        }
       
      

    }

    /// <summary>
    /// Counts one used effect and files its type in a height bucket: the flame projector types,
    /// floor, off and high60 go to low, high100 goes to medium and high210 goes to high. Any other
    /// type is counted in the total only.
    /// </summary>
    void AddToHight(Set_EffectType _type)
    {
        effectsUsedTotal++;
      

        if (_type == Set_EffectType.flameprojector||_type==Set_EffectType.flameprojectorHeight || _type == Set_EffectType.floor || _type == Set_EffectType.off)
        {
            effectsLow++;
        }
         else if (_type == Set_EffectType.high60)
        {
            effectsLow++;
        }
         else if (_type == Set_EffectType.high100)
        {
            effectsMedium++;
        }
        else if (_type == Set_EffectType.high210)
        {
            effectsHigh++;
        }
    }

    public void GetEffectVariationPoints()
    {

        // The pool is every cone plus every shell defined in Settings. Usage counts effect uses
        // rather than distinct effects, so repeating one effect raises the share too.
        effectsTotal = SingletonComponent<Settings>.instance.cones.Length + SingletonComponent<Settings>.instance.shells.Length;
        float usedEffectsPer = (float)effectsUsedTotal / effectsTotal;

        // The expected share grows with song length and is capped at 300 seconds. Example: a 150 s
        // song gives 0.5, so 3 stars need a share of at least 0.45 and 2 stars at least 0.225; 6
        // uses out of 20 defined effects give 0.3 and earn 2 stars.
        float songLenghtMod = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.length;

        if (SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.length > 300)
        {
            songLenghtMod = 300;
        }

        float tmpPer = songLenghtMod / 300;

        if (usedEffectsPer >= tmpPer * set_EffectVariation_borderPercentageMod)
        {
            effectVariationStars = 3;
        }
        else
        if (usedEffectsPer < tmpPer * set_EffectVariation_borderPercentageMod && usedEffectsPer >= tmpPer * 0.5f * set_EffectVariation_borderPercentageMod)
        {
            effectVariationStars = 2;
        }
        else
        if (effectsUsedTotal == 0)
        {
            effectVariationStars = 0;
        }
        else
        {
            effectVariationStars = 1;
        }
    }

}
