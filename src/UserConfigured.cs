using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The player's store of shows (levels), racks (frames) and the shells and cones in their pipes,
/// kept across runs. The inspector arrays hold the authored sample shows and racks; once a save
/// file exists, Awake replaces them with its contents. Each kind gives new entries the lowest id
/// no entry of that kind holds.
/// </summary>
public class UserConfigured : SingletonComponent<UserConfigured>
{
	public UserConfiguredLevel[] levels = new UserConfiguredLevel[0];
	public UserConfiguredFrame[] frames = new UserConfiguredFrame[0];
	public UserConfiguredShell[] shells = new UserConfiguredShell[0];
	public UserConfiguredCone[] cones = new UserConfiguredCone[0];

	// The file holds the four arrays in this order; songClip and PlacedObject.instance are XmlIgnore.
	private static readonly XmlSerializer serializer = new XmlSerializer(typeof(object[]), new System.Type[] { typeof(UserConfiguredLevel[]), typeof(UserConfiguredFrame[]), typeof(UserConfiguredShell[]), typeof(UserConfiguredCone[]) });

	private static string savePath {
		get { return Path.Combine(Application.persistentDataPath, "UserConfigured.xml"); }
	}

	void Awake()
	{
		if (File.Exists(savePath))
		{
			object[] data;
			using (StreamReader reader = new StreamReader(savePath))
			{
				data = (object[])serializer.Deserialize(reader);
			}
			levels = (UserConfiguredLevel[])data[0];
			frames = (UserConfiguredFrame[])data[1];
			shells = (UserConfiguredShell[])data[2];
			cones = (UserConfiguredCone[])data[3];
		}
	}

	/// <summary>
	/// Writes all racks, shells and cones, and every show except the unsaved "%_" ones.
	/// </summary>
	public void Save()
	{
		using (StreamWriter writer = new StreamWriter(savePath))
		{
			serializer.Serialize(writer, new object[] { System.Array.FindAll(levels, l => !l.name.StartsWith("%_")), frames, shells, cones });
		}
	}

	/// <summary>
	/// A levelID of -1 matches any venue. Null when nothing matches.
	/// </summary>
	public UserConfiguredLevel GetLevel(int levelID, int userConfiguredLevelID)
	{
		return System.Array.Find(levels, l => l.userConfiguredLevelID == userConfiguredLevelID && (levelID == -1 || l.levelID == levelID));
	}

	public UserConfiguredLevel GetExactLevel(int levelID, int userConfiguredLevelID)
	{
		return System.Array.Find(levels, l => l.userConfiguredLevelID == userConfiguredLevelID && l.levelID == levelID);
	}

	public UserConfiguredFrame GetFrame(int userConfiguredFrameID)
	{
		return System.Array.Find(frames, f => f.userConfiguredFrameID == userConfiguredFrameID);
	}

	public UserConfiguredShell GetShell(int userConfiguredShellID)
	{
		return System.Array.Find(shells, s => s.userConfiguredShellID == userConfiguredShellID);
	}

	public UserConfiguredCone GetCone(int userConfiguredConeID)
	{
		return System.Array.Find(cones, c => c.userConfiguredConeID == userConfiguredConeID);
	}

	public int AddUserConfiguredLevel(UserConfiguredLevel level)
	{
		return Add(ref levels, level, l => l.userConfiguredLevelID, (l, id) => l.userConfiguredLevelID = id);
	}

	public int AddUserConfiguredFrame(UserConfiguredFrame frame)
	{
		return Add(ref frames, frame, f => f.userConfiguredFrameID, (f, id) => f.userConfiguredFrameID = id);
	}

	public int AddUserConfiguredShell(UserConfiguredShell shell)
	{
		return Add(ref shells, shell, s => s.userConfiguredShellID, (s, id) => s.userConfiguredShellID = id);
	}

	public int AddUserConfiguredCone(UserConfiguredCone cone)
	{
		return Add(ref cones, cone, c => c.userConfiguredConeID, (c, id) => c.userConfiguredConeID = id);
	}

	// Gives the item the lowest unused id (ids {0,1,3} give 2) and appends it, so indices of the
	// existing entries stay as they are.
	private static int Add<T>(ref T[] items, T item, System.Func<T, int> getID, System.Action<T, int> setID)
	{
		int freeID = 0;
		while (System.Array.Exists(items, x => getID(x) == freeID)) freeID++;
		setID(item, freeID);
		System.Array.Resize(ref items, items.Length + 1);
		items[items.Length - 1] = item;
		return freeID;
	}

	public void DeleteCustomLevel(int userConfiguredLevelID)
	{
		levels = System.Array.FindAll(levels, l => l.userConfiguredLevelID != userConfiguredLevelID);
	}

	public void DeleteLevelThatStarsWith(string prefix)
	{
		levels = System.Array.FindAll(levels, l => !l.name.StartsWith(prefix));
	}

	/// <summary>
	/// deleteShellsAndCones also removes the entries in the rack's pipes; deleteFromLevels removes
	/// the rack's placed objects and time triggers from every show.
	/// </summary>
	public void DeleteCustomFrame(int userConfiguredFrameID, bool deleteShellsAndCones, bool deleteFromLevels)
	{
		UserConfiguredFrame frame = GetFrame(userConfiguredFrameID);
		frames = System.Array.FindAll(frames, f => f != frame);
		if (deleteShellsAndCones)
		{
			shells = System.Array.FindAll(shells, s => System.Array.IndexOf(frame.populatedPipeUserConfiguredShellID, s.userConfiguredShellID) == -1);
			cones = System.Array.FindAll(cones, c => System.Array.IndexOf(frame.populatedPipeUserConfiguredConeID, c.userConfiguredConeID) == -1);
		}
		if (deleteFromLevels)
		{
			foreach (UserConfiguredLevel level in levels)
			{
				level.placedObjects = System.Array.FindAll(level.placedObjects, p => p.userConfiguredFrameID != userConfiguredFrameID);
				level.timeTriggers = System.Array.FindAll(level.timeTriggers, t => t.userConfiguredFrameID != userConfiguredFrameID);
			}
		}
	}

	public void DeleteCustomShell(int userConfiguredShellID)
	{
		shells = System.Array.FindAll(shells, s => s.userConfiguredShellID != userConfiguredShellID);
	}

	public void DeleteCustomCone(int userConfiguredConeID)
	{
		cones = System.Array.FindAll(cones, c => c.userConfiguredConeID != userConfiguredConeID);
	}

	/// <summary>
	/// The first of count consecutive channels that no rack's pipes hold yet.
	/// </summary>
	public int GetFreeTriggerChannel(int count)
	{
		List<int> used = new List<int>();
		foreach (UserConfiguredFrame frame in frames) used.AddRange(frame.triggerChannel);
		int start = 0;
		while (used.Exists(c => c >= start && c < start + count)) start++;
		return start;
	}

	/// <summary>
	/// Drops the shows' song clips; a show's song comes back through its assetpath/songpath.
	/// </summary>
	public void UnloadAudio()
	{
		foreach (UserConfiguredLevel level in levels) level.songClip = null;
	}
}
