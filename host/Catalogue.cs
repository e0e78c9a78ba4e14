/*
 * Fills a Settings object with a small fixed catalogue (fuzes, shells, cones, racks, one level,
 * one song, sounds, help entries) and a UserConfigured object with ready-made racks and a sample
 * show whose IDs point back into that catalogue. Shell, Cone and Frame create their prefabs
 * through Scene.Prefab, so Build needs Scene's prefab holder to exist already, as Scene.BuildMain
 * arranges. Every sound is generated in code: Clip samples a function once per index at Rate into
 * a mono clip, and Tone, Noise and Beat supply those functions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings' catalogue in its plainest form, as the editor would have authored it: two fuzes, two
/// shells, two cones, three racks (frame prefabs with their pipes), one level, one track made of
/// real samples, the sounds, and the store's authored racks. Art is left out.
/// </summary>
public static class Catalogue
{
	/// <summary>
	/// Samples per second for every clip: Clip multiplies seconds by it to get the length, and each
	/// generator divides the sample index by it to get time.
	/// </summary>
	public const int Rate = 44100;

	public static void Build(Settings s)
	{
		s.fuzeTypes = new[] {
			new Set_Fuze { fuzeID = 0, name = "$_FUZETYPE_SINGLE", speed = 0, color = Color.red },
			new Set_Fuze { fuzeID = 1, name = "$_FUZETYPE_CHAIN", speed = 0.5f, color = Color.yellow } };
		s.shells = new[] {
			Shell(0, "Red Peony", Set_EffectType.high60, 60, 2.5f, 3, EffectColors.red, IconPart.IconPeonyFarb),
			Shell(1, "Gold Chrysanthemum", Set_EffectType.high100, 100, 3.5f, 4, EffectColors.gold, IconPart.IconChrysantheme) };
		s.cones = new[] {
			Cone(0, "Silver Fountain", 5, 8, EffectColors.silver, IconPart.IconFontaene),
			Cone(1, "Green Comet", 4, 12, EffectColors.green, IconPart.IconKomet) };
		// Built with the same helper as the real cones but kept out of s.cones, with ID -1.
		s.previewNone = Cone(-1, "None", 3, 5, EffectColors.silver);
		// The arguments after the type are columns, rows and fuze ID: the 4x1 ground rack has 4
		// pipes on the chain fuze (1), and the 2x2 mortar racks have 4 pipes on the single fuze
		// (0).
		s.frames = new[] {
			Frame(0, "Ground rack 4x1", Set_EffectType.floor, 4, 1, 1),
			Frame(1, "Mortar rack 2x2", Set_EffectType.high60, 2, 2, 0),
			Frame(2, "Mortar rack 100 mm 2x2", Set_EffectType.high100, 2, 2, 0) };
		s.levels = new[] { new Set_Level { levelID = 0, levelName = "$_LEVEL_NAME_ID0", levelDescription = "$_LEVEL_DESCRIPTION_ID0", sceneName = "Harbour" } };
		s.tracks = new[] { new Set_Track { name = "Harbour Beat", albumname = "Host", clip = Beat("Harbour Beat", 20, 120) } };
		s.soundsettings = new Set_Sound {
			vulcan = Noise("vulcan", 1, 0.2f), crackling = Noise("crackling", 1.5f, 0.15f),
			backGroundMenu = Tone("menu", 4, 220), backGroundMenuPlacement = Tone("placement", 4, 330),
			kaliberSoundEffects = new[] { Sounds(Set_EffectType.floor), Sounds(Set_EffectType.high60), Sounds(Set_EffectType.high100) } };
		s.deflagrationLightAnimation = new AnimationCurve(new Keyframe(0, 8), new Keyframe(1, 0));
		s.selectionPrefab = Scene.Prefab("SelectionMarker");
		s.helpScreenEntries = new[] {
			new Set_HelpScreenEntry { screenName = "Placement", sortNumber = 0, isHeadLine = true, description = "$_HELP_PLACEMENT_HEADLINE" },
			new Set_HelpScreenEntry { screenName = "Placement", sortNumber = 1, description = "$_HELP_PLACEMENT_TEXT" },
			new Set_HelpScreenEntry { screenName = "Sequencer", sortNumber = 0, isHeadLine = true, description = "$_HELP_SEQUENCER_HEADLINE" } };
	}

	/// <summary>What the store ships with: a mortar rack of 60 mm shells fired one by one, a ground rack of
	/// cones on a chain fuze, and a sample show that uses both.</summary>
	public static void Authored(UserConfigured uc)
	{
		// All four user shells use catalogue shell 0 (Red Peony), while the user cones alternate
		// between cones 0 and 1.
		uc.shells = new[] { new UserConfiguredShell { userConfiguredShellID = 0, shellID = 0 }, new UserConfiguredShell { userConfiguredShellID = 1, shellID = 0 },
			new UserConfiguredShell { userConfiguredShellID = 2, shellID = 0 }, new UserConfiguredShell { userConfiguredShellID = 3, shellID = 0 } };
		uc.cones = new[] { new UserConfiguredCone { userConfiguredConeID = 0, coneID = 0 }, new UserConfiguredCone { userConfiguredConeID = 1, coneID = 1 },
			new UserConfiguredCone { userConfiguredConeID = 2, coneID = 0 }, new UserConfiguredCone { userConfiguredConeID = 3, coneID = 1 } };
		// Each pipe array has four entries, matching pipeCount 4 of the catalogue rack named by
		// frameID. Peonies gives each pipe its own channel (0 to 3), while Fountains puts all four
		// pipes on channel 4, so a single trigger lights them together.
		uc.frames = new[] {
			new UserConfiguredFrame { userConfiguredFrameID = 0, name = "Peonies", frameID = 1, fuzeIDOverride = 0,
				populatedPipeUserConfiguredShellID = new[] { 0, 1, 2, 3 }, populatedPipeUserConfiguredConeID = new int[0], triggerChannel = new[] { 0, 1, 2, 3 } },
			new UserConfiguredFrame { userConfiguredFrameID = 1, name = "Fountains", frameID = 0, fuzeIDOverride = 1,
				populatedPipeUserConfiguredShellID = new int[0], populatedPipeUserConfiguredConeID = new[] { 0, 1, 2, 3 }, triggerChannel = new[] { 4, 4, 4, 4 } } };
		// Trigger 0 runs channel 4 from 1 s for 6 s on the Fountains rack (placed object 0 at x =
		// -8) with no shell. Triggers 1 to 4 fire channels 0 to 3 at 3, 5, 7 and 9 s on the
		// Peonies rack (placed object 1), each with shell n in pipe n.
		uc.levels = new[] { new UserConfiguredLevel { name = "$_SAMPLE_HARBOUR", isSzenario = true, userConfiguredLevelID = 0, levelID = 0, assetpath = "preconfigured", songpath = "0",
			placedObjects = new[] { new PlacedObject { placedObjectID = 0, userConfiguredFrameID = 1, position = new Vector3(-8, 0, 0) }, new PlacedObject { placedObjectID = 1, userConfiguredFrameID = 0, position = new Vector3(8, 0, 0) } },
			timeTriggers = new[] { Trigger(0, 4, 1, 6, 1, 1, -1, 0, 0), Trigger(1, 0, 3, 5.5f, 2, 0, 0, 1, 0), Trigger(2, 1, 5, 5.5f, 3, 0, 1, 1, 1), Trigger(3, 2, 7, 5.5f, 4, 0, 2, 1, 2), Trigger(4, 3, 9, 5.5f, 5, 0, 3, 1, 3) } } };
	}

	static UserConfiguredTimeTrigger Trigger(int id, int channel, float start, float duration, int line, int ucf, int shell, int placed, int pipe)
	{
		// The cone ID is always -1 here, and the shell ID may also be -1, as in trigger 0.
		return new UserConfiguredTimeTrigger { timeTriggerID = id, triggerChannel = channel, startTime = start, duration = duration, lineIndex = line,
			userConfiguredFrameID = ucf, userConfiguredShellID = shell, userConfiguredConeID = -1, placedObjectID = placed, pipeIndex = pipe };
	}

	static Set_Shell Shell(int id, string name, Set_EffectType type, float height, float time, float life, EffectColors color, IconPart icon)
	{
		// The burst does not loop and lasts exactly the shell's lifetime, for example 3 s for Red
		// Peony.
		GameObject burst = Scene.Prefab(name + " Burst", typeof(ParticleSystem));
		burst.GetComponent<ParticleSystem>().loop = false;
		burst.GetComponent<ParticleSystem>().duration = life;
		// The shell's name doubles as its sprite name, and its description key ends with the ID,
		// giving "$_DESCRIPTION_SHELL_ID0" for shell 0.
		return new Set_Shell { shellID = id, name = name, shellType = type, deflagrationHeight = height, deflagrationTime = time, lifetime = life,
			effectcolors = new[] { color }, iconParts = new[] { icon }, guiAtlasSpriteName = name, description = "$_DESCRIPTION_SHELL_ID" + id,
			deflagrationSpawnObjects = new[] { new Set_DeflagrationObject { prefab = burst } }, forceSpawnPrefab = Scene.Prefab(name + " Trail", typeof(ParticleSystem)) };
	}

	static Set_Cone Cone(int id, string name, float life, float height, EffectColors color, params IconPart[] icons)
	{
		return new Set_Cone { coneID = id, name = name, shellType = Set_EffectType.floor, lifetime = life, height = height, effectcolors = new[] { color },
			iconParts = icons, guiAtlasSpriteName = name, description = "$_DESCRIPTION_CONE_ID" + id, deflagrationPrefab = Scene.Prefab(name + " Effect", typeof(ParticleSystem)) };
	}

	/// <summary>A rack prefab: Frame, a mesh and a collider, and its pipes as children named x_y_Pipe.</summary>
	static Set_Frame Frame(int id, string name, Set_EffectType type, int cols, int rows, int fuze)
	{
		GameObject go = Scene.Prefab(name, typeof(Frame), typeof(MeshFilter), typeof(BoxCollider));
		// Putting the rack on FrameLayer lets Placement's frameLayer mask (1 << FrameLayer) pick
		// it.
		go.layer = Scene.FrameLayer;
		// Pipes sit 0.5 apart, so a 4x1 rack gives a collider of (2, 1, 0.5) and mesh bounds
		// centred at (1, 0.5, 0.25).
		go.GetComponent<BoxCollider>().size = new Vector3(cols * 0.5f, 1, rows * 0.5f);
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(cols * 0.25f, 0.5f, rows * 0.25f), new Vector3(cols * 0.5f, 1, rows * 0.5f)) };
		var pipes = new List<Pipe>();
		// Pipes are added row by row, so a pipe's array index is y * cols + x; a 2x2 rack yields
		// 0_0, 1_0, 0_1, 1_1.
		for (int y = 0; y < rows; y++)
			for (int x = 0; x < cols; x++)
			{
				Pipe p = Fill.Child(go.transform, x + "_" + y + "_Pipe", typeof(Pipe)).GetComponent<Pipe>();
				p.transform.localPosition = new Vector3(x * 0.5f, 0, y * 0.5f);
				pipes.Add(p);
			}
		go.GetComponent<Frame>().pipes = pipes.ToArray();
		// pipeArrangement keeps the grid as (cols, rows) next to the product pipeCount.
		return new Set_Frame { frameID = id, name = name, shellType = type, pipeCount = cols * rows, pipeArrangement = new Vector2(cols, rows), fuzeID = fuze,
			prefab = go, iconParts = new[] { IconPart.FrameNormal }, guiAtlasSpriteName = name, description = name, frameHeight = 1, orbHeight = 1 };
	}

	static KaliberEffectSound Sounds(Set_EffectType type)
	{
		// Every calibre gets the same pair: a 0.3 s fire noise and a louder 0.8 s burst noise.
		return new KaliberEffectSound { effectType = type, fireSounds = new[] { Noise("fire", 0.3f, 0.5f) }, deflagrationSounds = new[] { Noise("burst", 0.8f, 0.8f) } };
	}

	static AudioClip Clip(string name, float seconds, Func<int, float> sample)
	{
		// The length is truncated to whole samples; 20 s gives 882000.
		int n = (int)(seconds * Rate);
		float[] data = new float[n];
		for (int i = 0; i < n; i++) data[i] = sample(i);
		// The clip is mono and not streamed, and SetData writes the buffer from sample 0.
		AudioClip c = AudioClip.Create(name, n, 1, Rate, false, false);
		c.SetData(data, 0);
		return c;
	}

	static AudioClip Tone(string name, float seconds, float hz) => Clip(name, seconds, i => 0.2f * Mathf.Sin(2 * Mathf.PI * hz * i / Rate));

	static AudioClip Noise(string name, float seconds, float gain)
	{
		// The seed is the name's length, so a clip's noise repeats on every run, and names of
		// equal length ("fire", "menu") share one sequence.
		var r = new System.Random(name.Length);
		// The noise fades linearly from gain at the first sample to 0 at the end.
		return Clip(name, seconds, i => gain * (float)(r.NextDouble() * 2 - 1) * (1 - (float)i / (seconds * Rate)));
	}

	/// <summary>A song: a low drum on every beat, louder on the first of each bar, over a quiet hum.</summary>
	public static AudioClip Beat(string name, float seconds, float bpm)
	{
		// Samples per beat: 120 bpm gives 22050.
		int beat = (int)(Rate * 60 / bpm);
		return Clip(name, seconds, i =>
		{
			int k = i % beat;
			// k restarts on each beat, and the envelope decays with a 0.05 s (2205-sample) time
			// constant. i / beat counts beats, so beats 0, 4, 8 and so on (the start of each bar)
			// peak at 0.9 and the others at 0.6.
			float env = (float)Math.Exp(-k / (Rate * 0.05f)) * ((i / beat) % 4 == 0 ? 0.9f : 0.6f);
			// The 60 Hz drum restarts its phase on every beat, over a steady 110 Hz hum at 0.05.
			return env * Mathf.Sin(2 * Mathf.PI * 60 * k / Rate) + 0.05f * Mathf.Sin(2 * Mathf.PI * 110 * i / Rate);
		});
	}
}
