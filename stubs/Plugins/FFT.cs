// Stand-in for the FFT class of an outside audio-analysis library that Beatdetect calls: a real
// radix-2 forward FFT over timeSize samples (a power of two), with an optional window, giving the
// magnitude spectrum.
using System;

public class FFT
{
    public const int HAMMING = 1;

    private readonly int timeSize;
    private readonly float[] spectrum;
    private int windowType;

    /// <summary>
    /// sampleRate is not stored here, since nothing maps bands to frequencies, whereas the
    /// library's FFT keeps it for its band-to-frequency helpers.
    /// </summary>
    public FFT(int timeSize, float sampleRate)
    {
        this.timeSize = timeSize;
        spectrum = new float[timeSize / 2 + 1];
    }

    public void window(int which)
    {
        windowType = which;
    }

    public void forward(float[] buffer)
    {
        int n = timeSize;
        double[] re = new double[n];
        double[] im = new double[n];
        for (int i = 0; i < n; i++)
        {
            double w = windowType == HAMMING ? 0.54 - 0.46 * Math.Cos(2 * Math.PI * i / (n - 1)) : 1.0;
            re[i] = buffer[i] * w;
        }
        for (int i = 1, j = 0; i < n; i++)
        {
            int bit = n >> 1;
            for (; (j & bit) != 0; bit >>= 1) j ^= bit;
            j ^= bit;
            if (i < j)
            {
                double t = re[i]; re[i] = re[j]; re[j] = t;
            }
        }
        for (int len = 2; len <= n; len <<= 1)
        {
            double ang = -2 * Math.PI / len;
            for (int start = 0; start < n; start += len)
            {
                for (int k = 0; k < len / 2; k++)
                {
                    double cr = Math.Cos(ang * k), ci = Math.Sin(ang * k);
                    int a = start + k, b = a + len / 2;
                    double tr = re[b] * cr - im[b] * ci, ti = re[b] * ci + im[b] * cr;
                    re[b] = re[a] - tr; im[b] = im[a] - ti;
                    re[a] += tr; im[a] += ti;
                }
            }
        }
        for (int i = 0; i < spectrum.Length; i++)
        {
            spectrum[i] = (float)Math.Sqrt(re[i] * re[i] + im[i] * im[i]);
        }
    }

    public float[] getSpectrum()
    {
        return spectrum;
    }
}
