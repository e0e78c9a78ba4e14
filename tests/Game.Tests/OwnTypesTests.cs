using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own types: Index over the Lookup, IChanged and INeedParent written from Index's use of them,
/// Beatdetect over the FFT stand-in, and the effect types (their aliases written from the callers) that decide a rack's slots.
/// </summary>
public class OwnTypesTests
{
    class Entry : INeedParent
    {
        public IChanged parent;
        public object key;
        public void SetParent(IChanged parent, object index) { this.parent = parent; key = index; }
    }

    [Fact]
    public void IndexMakesAnEntryOnFirstReadAndTellsReadsAndWrites()
    {
        var index = new Index<string, Entry>();
        var got = new List<string>();
        var set = new List<(string, Entry, Entry)>();
        index.Getting += (k, v) => got.Add(k);
        index.Setting += (k, o, n) => set.Add((k, o, n));

        Entry a = index["a"];
        Assert.Same(index, a.parent);
        Assert.Equal("a", a.key);
        Assert.Same(a, index["a"]);
        Assert.Equal(new[] { "a" }, got);

        var b = new Entry();
        index["a"] = b;
        Assert.Equal(("a", a, b), set.Single());
        // An entry tells its container through the parent it was given.
        a.parent.Changed("a");
        Assert.Equal(("a", b, b), set.Last());
        Assert.Same(b, index["a"]);
        Assert.Single(got);
    }

    [Fact]
    public void BeatdetectFindsTheClicksOfAClip()
    {
        const int rate = 44100;
        float[] clicks = { 1.0f, 2.3f, 3.1f, 4.7f, 6.0f, 7.4f };
        float[] data = new float[rate * 9];
        for (int i = 0; i < data.Length; i++) data[i] = 0.02f * Mathf.Sin(2 * Mathf.PI * 110 * i / rate);
        foreach (float t in clicks)
            for (int k = 0; k < rate / 20; k++)
                data[(int)(t * rate) + k] += (float)Math.Exp(-k / (rate * 0.01)) * Mathf.Sin(2 * Mathf.PI * 1000 * k / rate);
        AudioClip clip = AudioClip.Create("clicks", data.Length, 1, rate, false, false);
        clip.SetData(data, 0);

        Beatdetect.GetUpsetsOnly(clip);
        // The onsets stand out: every peak of a tenth of the strongest or more, the hum's small ones not.
        float strongest = Beatdetect.peaks.Max();
        int[] found = Enumerable.Range(0, Beatdetect.peaks.Count).Where(i => Beatdetect.peaks[i] >= strongest / 10).ToArray();
        Beatdetect.peaks.Clear();

        int[] expected = clicks.Select(Beatdetect.GetTimeIndex).ToArray();
        Assert.All(expected, e => Assert.Contains(found, f => Math.Abs(f - e) <= 1));
        Assert.All(found, f => Assert.Contains(expected, e => Math.Abs(f - e) <= 1));
    }

    [Fact]
    public void FloorRackHoldsConesAndHighRackShells()
    {
        TestGame.Start();
        // The catalogue's frame 0 is a floor rack, frame 1 a high60 rack, both with four pipes.
        var floor = new UserConfiguredFrame();
        floor.Init(0);
        Assert.Equal(new[] { -1, -1, -1, -1 }, floor.populatedPipeUserConfiguredConeID);
        Assert.Empty(floor.populatedPipeUserConfiguredShellID);
        var high = new UserConfiguredFrame();
        high.Init(1);
        Assert.Equal(new[] { -1, -1, -1, -1 }, high.populatedPipeUserConfiguredShellID);
        Assert.Empty(high.populatedPipeUserConfiguredConeID);

        // Timing reads the same slots: a Green Comet cone (lifetime 4) on the floor rack, a Red
        // Peony shell (bursts after 2.5 s, lifetime 3) on the high one.
        floor.populatedPipeUserConfiguredConeID[2] = 1;
        Assert.Equal(4f, floor.CalcLifeTime());
        high.populatedPipeUserConfiguredShellID[0] = 1;
        Assert.Equal(2.5f, high.ClacDeflagrationTime());
        Assert.Equal(3f, high.CalcLifeTime());
    }
}
