/*
 * Singleton that loads a level scene and rebuilds a user's saved arrangement inside it. LoadLevel
 * either registers a new user-configured level and later shows MusicLoad, or reuses an existing
 * one and later shows Placement. It then starts LoadIt, which waits for panels to settle, loads
 * the scene asynchronously, instantiates the placed frames through RecreateLevel, loads the music
 * and shows the chosen screen. Setting either ID property clears its cached reference, so later
 * reads look up the new ID.
 */
using System.Collections;
using UnityEngine;

public class Level : SingletonComponent<Level>
{
	private int _levelID;

	private int _userConfiguredLevelID;

	private Set_Level _setLevelref;

	private UserConfiguredLevel _userConfiguratedLevelref;

	private string showScreenAfterLoad = string.Empty;

	public int levelID
	{
		get
		{
			return _levelID;
		}
		set
		{
			// The setLevelref getter re-queries Settings on every read, so this field only holds
			// the most recent lookup.
			_setLevelref = null;
			_levelID = value;
		}
	}

	public int userConfiguredLevelID
	{
		get
		{
			return _userConfiguredLevelID;
		}
		set
		{
			// Clearing the cache makes the next read of userConfiguratedLevelref look up the new
			// ID.
			_userConfiguratedLevelref = null;
			_userConfiguredLevelID = value;
		}
	}

	public Set_Level setLevelref
	{
		get
		{
			// Fetched fresh on every read and not served from the cached field.
			_setLevelref = SingletonComponent<Settings>.instance.GetLevel(levelID);
			return _setLevelref;
		}
	}

	public UserConfiguredLevel userConfiguratedLevelref
	{
		get
		{
			if (_userConfiguratedLevelref == null)
			{
				// The lookup runs only when nothing is cached, with -1 passed as the first
				// argument.
				_userConfiguratedLevelref = UserConfigured.instance.GetLevel(-1, userConfiguredLevelID);
			}
			return _userConfiguratedLevelref;
		}
		set
		{
			_userConfiguratedLevelref = value;
		}
	}

	public void LoadLevel(int _lvlID)
	{
		LoadLevel(_lvlID, -1);
	}

	public void LoadLevel(int _lvlID, int _userConfLevelID)
	{
		levelID = _lvlID;
		// -1 means there is no existing user level: a new one is created for _lvlID and
		// registered, and the ID it returns is stored.
		if (_userConfLevelID == -1)
		{
			UserConfiguredLevel userConfiguredLevel = new UserConfiguredLevel();
			userConfiguredLevel.levelID = _lvlID;
			Debug.Log("SAVING");
			userConfiguredLevelID = UserConfigured.instance.AddUserConfiguredLevel(userConfiguredLevel);
			Deb.Log("new user cof level");
			showScreenAfterLoad = "MusicLoad";
		}
		else
		{
			userConfiguredLevelID = _userConfLevelID;
			// An unknown user level ID ends the call here, so no scene load starts.
			if (userConfiguratedLevelref == null)
			{
				return;
			}
			Debug.Log("PRELOADING " + userConfiguratedLevelref.songClip);
			// The saved level's own levelID replaces _lvlID, so the loaded scene matches the saved
			// arrangement.
			levelID = userConfiguratedLevelref.levelID;
			Debug.Log("vorhandenes userconfiguriertes level" + userConfiguredLevelID + " " + userConfiguratedLevelref.userConfiguredLevelID);
			showScreenAfterLoad = "Placement";
		}
		// A levelID of -1 starts no load.
		if (levelID != -1)
		{
			StartCoroutine(LoadIt());
		}
	}

	private IEnumerator LoadIt()
	{
		// Waits 0.3 s, then polls every 0.1 s until no panels are moving, before stopping
		// background sound and changing the scene.
		yield return new WaitForSeconds(0.3f);
		while (pelsara_PanelManager.instance.ArePanelsMoving())
		{
			yield return new WaitForSeconds(0.1f);
		}
		SingletonComponent<BackGoundSound>.instance.Stop();
		// The scene name comes from the Settings entry for levelID, read through setLevelref.
		AsyncOperation async = Application.LoadLevelAsync(setLevelref.sceneName);
		while (!async.isDone)
		{
			Deb.Log(async.progress.ToString());
			yield return new WaitForSeconds(0.1f);
		}
		Debug.Log("Loading complete");
		// Waits one more frame after the load completes before recreating objects.
		yield return null;
		Deb.Log("Recreate LEvel:");
		yield return StartCoroutine(RecreateLevel());
		Deb.Log("LoadMusic:");
		yield return StartCoroutine(SingletonComponent<GUI_MusicLoad>.instance.LoadMusicCO());
		SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
		pelsara_PanelManager.ShowScreen(showScreenAfterLoad, string.Empty, false, false, false, false);
		Debug.Log("asd");
		// Only an existing level reaches this branch. If its song clip is missing but an asset
		// path is set, the music is fetched from the URL; otherwise the waveform is built.
		if (showScreenAfterLoad == "Placement")
		{
			if (userConfiguratedLevelref != null)
			{
				if (userConfiguratedLevelref.songClip == null && userConfiguratedLevelref.assetpath != string.Empty)
				{
					Debug.Log("asd2");
					SingletonComponent<GUI_MusicLoad>.instance.LoadMusicFromUrl();
				}
				else
				{
					SingletonComponent<GUI_Sequencer>.instance.BuildWaveForm();
				}
			}
			else
			{
				Debug.Log("UserConfiguratedLevelRef is null");
			}
		}
	}

	private IEnumerator RecreateLevel()
	{
		// Each placed object resolves its user frame, instantiates that frame's prefab from
		// Settings, stores the Frame component on po.instance and initialises it with both IDs.
		// All of this happens within one frame.
		int length = userConfiguratedLevelref.placedObjects.Length;
		for (int i = 0; i < length; i++)
		{
			PlacedObject po = userConfiguratedLevelref.placedObjects[i];
			UserConfiguredFrame ufc = UserConfigured.instance.GetFrame(po.userConfiguredFrameID);
			po.instance = (Object.Instantiate(SingletonComponent<Settings>.instance.GetFrame(ufc.frameID).prefab) as GameObject).GetComponent<Frame>();
			po.instance.Init(po.userConfiguredFrameID, po.placedObjectID, false);
		}
		yield return null;
	}
}
