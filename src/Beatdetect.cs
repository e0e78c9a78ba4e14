/*
 * Finds onsets in an AudioClip by spectral flux. The clip's interleaved samples are cut into
 * 1024-sample FFT frames, and each frame scores the summed rise of its spectrum over the previous
 * frame. That score is compared with 1.3 times the mean of its neighbours within ten frames, and
 * only the excess is kept. A frame counts as a peak when its excess beats the next frame's.
 * GetUpsetsOnly empties the intermediate lists afterwards and leaves the results in peaks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Beatdetect
{
    public const float THRESHOLD_WINDOW_SIZE = 10f;
    public const float MULTIPLIER = 1.5f;

    /// <summary>
    /// Multiplies the local mean to give the threshold that flux must reach.
    /// </summary>
    public static float scale = 1.3f;

    private static float[] msamples = new float[0];
    public static AudioClip clip;

    public static List<float> spectralFlux = new List<float>();
    public static List<float> threshold = new List<float>();
    public static List<float> mediums = new List<float>();
    public static List<float> prunnedSpectralFlux = new List<float>();
    public static List<float> peaks = new List<float>();

    /// <summary>
    /// These running maxima are only raised, never reset, in this class.
    /// </summary>
    private static float maxflux = 0f;
    private static float maxpeak = 0f;

    private static Color[] colors;
    private static Color[] cblack;
    public static Texture2D t;
    public static void GetUpsetsOnly(AudioClip _clip)
    {
        clip = _clip;

        // The four lists are emptied only after GetUpsets has used them, so peaks is the only list
        // that holds results after the call.
        GetUpsets();

        spectralFlux.Clear();
        threshold.Clear();
        mediums.Clear();
        prunnedSpectralFlux.Clear();
    }

    private static void GetUpsets()
    {

        // The data is interleaved across channels, so the buffer holds samples times channels
        // values.
        msamples = new float[clip.samples * clip.channels];
        clip.GetData(msamples, 0);

        //Get the FFT class ready.

        FFT fft = new FFT(1024, 44100);
        fft.window(1);


        float[] bins = new float[1024];
        // 513 matches the 1024/2+1 spectrum values copied out of getSpectrum.
        float[] spectrum = new float[513];
        float[] lastspectrum = new float[513];

        int numBinsDone = 0;
        // The strict comparison drops a frame that ends exactly at the end of the data. For
        // example, with 2048 values only the first frame runs.
        while (numBinsDone + 1024 < msamples.Length)
        {
            Array.Copy(msamples, numBinsDone, bins, 0, 1024);
            numBinsDone += 1024;
            fft.forward(bins);

            // The old spectrum is saved before the new one overwrites it. The first frame is
            // compared with zeros.
            Array.Copy(spectrum, 0, lastspectrum, 0, spectrum.Length);
            Array.Copy(fft.getSpectrum(), 0, spectrum, 0, spectrum.Length);

            float upsets = 0f;
            for(int i = 0; i < spectrum.Length; i++)
            {
                float rise = spectrum[i] - lastspectrum[i];
                // Falling bins are ignored, so only energy increases count.
                upsets += rise < 0 ? 0 : rise;
            }

            if(upsets > maxflux)
            {
                maxflux = upsets;
            }
            spectralFlux.Add(upsets);
        }

        for(int i = 0; i < spectralFlux.Count; i++)
        {
            // The window spans up to 21 frames and is clipped at both ends. For example, at i=3
            // with 100 frames it covers frames 0 to 13, which is 14 values.
            int start = (int)Mathf.Max(0, i - THRESHOLD_WINDOW_SIZE);
            int end = (int)Mathf.Min(spectralFlux.Count - 1, i + THRESHOLD_WINDOW_SIZE);
            float mean = 0f;
            for(int x = start; x <= end; x++)
            {
                mean += spectralFlux[x];
            }
            mean /= end - start + 1;

            threshold.Add(mean * scale);
        }


        //Get rid of false positives
        for(int i = 0; i < threshold.Count; i++)
        {
            if(threshold[i] <= spectralFlux[i])
            {
                prunnedSpectralFlux.Add(spectralFlux[i] - threshold[i]);
            }
            else
            {
                prunnedSpectralFlux.Add(0);
            }
        }

        //Check for peaks

        for(int i = 0; i < prunnedSpectralFlux.Count - 1; i++)
        {
            // The loop stops one frame early, so peaks gets one entry fewer than
            // prunnedSpectralFlux.
            if(prunnedSpectralFlux[i] > prunnedSpectralFlux[i + 1])
            {
                peaks.Add(prunnedSpectralFlux[i]);
            }
            else
            {
                peaks.Add(0f);
            }
            if(maxpeak < prunnedSpectralFlux[i])
            {
                maxpeak = prunnedSpectralFlux[i];
            }
        }
    }

    public static int GetTimeIndex(float _time)
    {
        // Converts seconds to a frame index. For example, 1 s at 44100 Hz in stereo gives
        // 44100/1024*2 ≈ 86.13, which becomes 86.
        return (int)(_time * clip.frequency / 1024f * clip.channels);
    }
}
