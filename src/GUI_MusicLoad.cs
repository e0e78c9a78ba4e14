using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class GUI_MusicLoad : SingletonComponent<GUI_MusicLoad> {

    public static bool isAssigned = false;

    //Art der Musik liste
    enum musiccategory {
        artist,
        album,
        track
    }
    
    //Ob Musiktabelleneinträge (UI_GameObject_Container->MusicTable_Container) Als Liste
    private List<GameObject> musicTableentries = new List<GameObject>();
    private List<MediaPlayerTrack> tracks = new List<MediaPlayerTrack>();
    private List<string> listofArtists = new List<string>();
    private List<string> listofAlbums = new List<string>();
    
    //Prefab für einen Intrepreten-, Album- und Song-Eintrag in der MusikTabelle für (->UI_GameObject_Container->MusicTable_Container) 
    public GameObject musicLinePrefab;
    //Prefab für einen leeren Eintrag am Ende der Tabelle
    public GameObject musicLinePrefabNone;

    //Tabelle für die Einträge der Musikliste
    public UITable musicTable;

    //Index der ausgewählten Musik
    private int loadindex = -1;

    //Art der ausgewählten Musikliste
    private musiccategory currentMusicCategory;

    public Color[] backgroundColor =    {
                                            Color.gray, Color.blue
                                        };

    //Ausgewählter Intepret des Songs
    private string selectedArtist;

    //Ausgewähltes Album
    private string selectedAlbum;

    //Absoluter Dateipath im Persistent Data Path auf Smartgeräten
    private string persistentData = string.Empty;

    //Absoluter Dateipath des Assets
    private string assetPath = string.Empty;

    //Textkomponente des Originaltitels des ausgewählten Songs
    public UILabel labelInterpret;

    //Textkomponente des Originaltitels des ausgewählten Albums;
    public UILabel labelAlbum;

    //Textkomponente des Originaltitels des ausgewählten Songs
    public UILabel labelTitel;
    
    //Anzeigetext für Lade- und Konvertierungsvorgang des Songs
    public UILabel labelLoading;
    
    //Auswahlpanel des Songs
    public UIWidget chooseWidget;
    
    //Auswahlbutton des Songs
    public Collider chooseButton;
    
    //Dragpanel das die Musiktabelle enthält
    public UIScrollView dragablePanel;
    
    //Ist true wenn der Song geladen ist
    private bool MusicLoaded = false;

    //Standardspursong
    private string pcLoadPath = "/Users/user/Desktop/1.mp3";

    //Standardspurverzeichnis
    private string pcLoadFolderPath = "/../Music/";
    
    //w Zurück Button des Navigationsmenus für die Musikauswahl
    public GameObject backButton;
    //w Zurück Button des Navigationsmenus für den Songimport
    public GameObject importButton;
    //true if pipe-loading process was verified by the User
    public bool loadingAllowed = false;

    public bool ignoreWarning = false;

	void Awake () {
	}

    //Initalisiert die Musiknavigation
	void Init () {
        MusicLoaded = false;
        tracks.Clear();
        LoadMusic();
        Singleton<TrackingManager>.Instance.TrackEvent("Enter Choose Music", true);
    }

    //Erstellt oder zerstört Element in der Musiktabelle
    IEnumerator populateMusicTable() {
        //Wird nur ausgeführt wenn die Musiktabelle als Panel aktiv
        if (dragablePanel.gameObject.activeSelf) {

            //Setzt Dragpanel auf Anfang
		    dragablePanel.ResetPosition ();
		    
            //Zerstöre GameObjects in der liste musicTableentries
            ClearMusicTable();

            // Waits one frame so the destroyed rows are gone before new ones are added and
            // positioned.
            yield return null;

			// Always at least 8 rows plus 2 filler rows: 3 tracks give 10 rows, 12 tracks give 14.
			float length = tracks.Count;

			// Minimum 8
			if (length < 8) 
			{
				length = 8;
			}

			//Plus 2 zum weiterscrollen nach unten und als Puffer am Ende
			length += 2;

			for (var i = 0; i < length; i++) {
				if (tracks.Count > i) {
					InstantiateButton(tracks[i].title, i.ToString(), i);
					musicTable.Reposition();
				}
				else {
					InstantiateButton(string.Empty, i.ToString(), i, true);
					musicTable.Reposition();
				}
			}


			//Warte einen weiteres Frame, da sonst das Reseten der Tabelle zur falschen position springt
			yield return null;
			// Reset a frame after filling, otherwise the panel jumps to the wrong position.
			dragablePanel.ResetPosition ();
			labelLoading.enabled = false;
		}
    }

    //Erstellt ein Element in der Musiktabelle
    private void InstantiateButton(string _title, string _message, int i, bool filler = false) {
        GameObject button;
        if(!filler)
            button = NGUITools.AddChild(musicTable.gameObject, musicLinePrefab);
        else
            button = NGUITools.AddChild(musicTable.gameObject, musicLinePrefabNone);

		button.name = _title;
		if (_title == string.Empty) {
			if (filler)
				_title = string.Empty;
			else {
				if (currentMusicCategory == musiccategory.artist)
					_title = "Unbekannter Interpret";
				else if (currentMusicCategory == musiccategory.album)
					_title = "Unbekanntes Album";
				else
					_title = "Unbekannter Titel";
			}
		}
        // The zero-padded index replaces the title as the object name, so the table sorts rows by
        // index; the earlier assignment has no lasting effect.
        button.name = Util.GetIntToStringDigitsWide(i, 10);
        GUI_MusicTrackLineBinding bind = button.GetComponent<GUI_MusicTrackLineBinding>();
        // Alternating colours by even and odd index.
        bind.Init(_title, ((i % 2 == 0) ? backgroundColor[0] : backgroundColor[1]));

        if (button.GetComponent<UIDragScrollView>()) {
            button.GetComponent<UIDragScrollView>().scrollView = dragablePanel;
        }

        

        if (button.GetComponent<UIButtonMessageSS>()) {

            UIButtonMessageSS call = button.GetComponent<UIButtonMessageSS>();
            call.target = cachedGameObject;           
            call.functionName = "LoadMusicAtIndex";                
            // The row index is sent as a string and parsed back in LoadMusicAtIndex.
            call.Message = _message;          
        }
        
        musicTableentries.Add(button);
        musicTable.repositionNow = true;
        musicTable.Reposition();
    }

	//Route zum Laden aller Musikeinträge
    public void LoadMusic() {
        StartCoroutine(LoadMusicCO());        
    }
    
    //Lädt alle Musikeinträge
	public IEnumerator LoadMusicCO () {
        // Runs the scan only when the list is empty; Init clears it to force a rescan after an
        // import.
        if (tracks.Count == 0) {
            currentMusicCategory = musiccategory.artist;
        
            //Lade Text muss nicht geändert werden
            labelLoading.enabled = true;
            Deb.Log("StartLoading Music");
            //Leere sie Song Liste
            tracks.Clear();
            if (Settings.instance.tracks.Length > 0) {
                for (var i = 0; i < Settings.instance.tracks.Length; i++) {
                    var t = new MediaPlayerTrack();
                    t.assetURL = "preconfigured";
                    t.title = Settings.instance.tracks[i].name;
                    t.artist = "Built in Music";
                    t.album = Settings.instance.tracks[i].albumname;
                    t.isExportable = true;
                    // Only built-in tracks get a duration; imported ones keep the default, which
                    // passes the 300 s filter if that default is 0.
                    t.duration = Settings.instance.tracks[i].clip.length;
                    //Füge die neue Song in die Song-Liste
                    tracks.Add(t);
                }
			}
            Debug.Log(Application.dataPath + pcLoadFolderPath);
            if(!System.IO.Directory.Exists(Application.dataPath + pcLoadFolderPath)) {
                System.IO.Directory.CreateDirectory(Application.dataPath + pcLoadFolderPath);
            }
            string[] musicFiles = System.IO.Directory.GetFiles(Application.dataPath + pcLoadFolderPath);
            for (var i = 0; i < musicFiles.Length; i++) {
                Debug.Log(musicFiles[i]);
                var t = new MediaPlayerTrack();
                t.assetURL = musicFiles[i];
                // The title is the file name with the music folder prefix removed, extension
                // included.
                t.title = musicFiles[i].Replace(Application.dataPath + pcLoadFolderPath, string.Empty);
                t.artist = "Imported Music";
                t.album = "Album";
                t.isExportable = true;
                tracks.Add(t);
            }

			Deb.Log("StopLoading Music");
            
            //Erzeuge die Liste der Interpretenliste aus der Song-Liste                           
            GetListOfArtists();        
        }
        //Lade die Musiktabelle
        yield return StartCoroutine(populateMusicTable());
	}
    

	//Kehrt ins übergeordenete Navigationslevel zurück
    void Back() {
        if (currentMusicCategory == musiccategory.track) {
            //Setzt Index der im Infotext anzuzeigenden Albumname zurück
            selectedAlbum = null;
            //Setzt Navigationslevel auf Albumnavigationslevel
            currentMusicCategory = musiccategory.album;
        }
        else if (currentMusicCategory == musiccategory.album) {
            //Setzt Index des im Infotext anzuzeigenden Interpreten zurück
            selectedArtist = null;
            //Setzt Navigationslevel auf Interpretennavigationslevel
            currentMusicCategory = musiccategory.artist;
        }
        else {
            selectedAlbum = null;
            selectedArtist = null;
            //Setzt Navigationslevel auf Interpretennavigationslevel
            currentMusicCategory = musiccategory.artist;
        }
        StartCoroutine(populateMusicTable());        
    }

    
	//Deinitalisiert die Musiknavigation
    void Deinit() {
        dragablePanel.ResetPosition();
    }
		
    //Lädt die ausgewählten Musik
    void LoadMusicAtIndex(string _index) {
        Debug.Log("LoadMusic " + _index);
        // Throws on a non-numeric message; the index is not range-checked against tracks.
        int _newindex = int.Parse(_index);
        loadindex = _newindex;

		Level.instance.userConfiguratedLevelref.assetpath = tracks[loadindex].assetURL;
		Level.instance.userConfiguratedLevelref.songpath = _index;
        
        //Macht den Choosebutton anklickbar
        chooseButton.enabled = true;
        //Zeigt den Choosebutton an
        chooseWidget.alpha = 1;
    }
    
    //Lädt den Song vom Asset
    void ThreadLoadMusic() {        
        Debug.Log("ThreadLoadMusic win");
        loadindex = -1;
    }
    
    //Lädt den Song aus dem Assetstore
    void ThreadLoadMusicFromUrl() {
        StartCoroutine(LoadPcMusic(assetPath, -1));
        Debug.Log("ThreadLoadMusicFromUrl win");
        loadindex = -1;
    }

    //Löscht alle Elemente aus der Musiktabelle
    void ClearMusicTable() {
        for (int i = 0, c = musicTableentries.Count; i < c; i++)
            GameObject.Destroy(musicTableentries[i]);

        musicTableentries.Clear();
    }

    //Fileexport callback
    void fileWasExportedFromLibrary(string path) {
        Debug.Log("bla");
    }
     
    //Listet alle Interpreten Namen einmalig auf
    void GetListOfArtists() {
        listofArtists.Clear();
        for (int i = 0, c = tracks.Count; i < c; i++) {
            // Tracks over 300 s or not exportable are left out of the artist list, though they
            // still appear in the table.
            if (tracks[i].isExportable && (tracks[i].duration <= 300f)) {
                if (!listofArtists.Contains(tracks[i].artist))
                    listofArtists.Add(tracks[i].artist);
            }
        }
    }

    //Listet alle Album Namen von einem Künstler einmalig auf
    void GetListOfAlbums() {
        listofAlbums.Clear();
        for (int i = 0, c = tracks.Count; i < c; i++) {
            if (tracks[i].isExportable && (tracks[i].duration <= 300f) && tracks[i].artist == selectedArtist) {
                if (!listofAlbums.Contains(tracks[i].album))
                    listofAlbums.Add(tracks[i].album);
            }
        }
    }

    //Lädt die Musik vom gefundenen Pfad
    public void SelectMusic() {    
		if (!MusicLoaded) {
            // Proceeds even with no selection because pcLoadPath is non-empty; then the first
            // track in the list is loaded.
            if (Level.instance.userConfiguratedLevelref.songClip != null || loadindex != -1 || pcLoadPath != string.Empty) {
                dragablePanel.ResetPosition();

                MusicLoaded = true;
                // Built-in songs come straight from Settings by title; everything else is read
                // from disk as WAV.
                if (loadindex != -1 && tracks[loadindex].assetURL == "preconfigured") {
                    Level.instance.userConfiguratedLevelref.songClip = Settings.instance.GetTrack(tracks[loadindex].title).clip;
                    Resources.UnloadUnusedAssets();
                } else {
                    Debug.Log(loadindex + " " + tracks.Count);
                    Level.instance.userConfiguratedLevelref.songClip = null;
                    Resources.UnloadUnusedAssets();
                    if (loadindex >= 0) {
                        StartCoroutine(LoadPcMusic(tracks[loadindex].assetURL, loadindex));
                    } else {
                        // With loadindex -1 this needs at least one track, or tracks[0] throws.
                        StartCoroutine(LoadPcMusic(tracks[0].assetURL, 0));
                    }
                }

                StartCoroutine(LoadSelectedMusic());
            }
		}
	}

    void IgnoreWarning() {
        ignoreWarning = true;
        loadingAllowed = true;
        // Skips the size check for this one attempt; the flags are cleared again at the end of
        // LoadSelectedMusic.
        StartCoroutine(LoadSelectedMusic());
    }
    //Sequence
    IEnumerator LoadSelectedMusic() {
            //Warte bis der Song geladen ist
            while (Level.instance.userConfiguratedLevelref.songClip == null && MusicLoaded) {
                yield return new WaitForSeconds(0.1f);
            }
            // A failed load (LoadPcMusic clears MusicLoaded) leaves the choice open again.
            if (Level.instance.userConfiguratedLevelref.songClip == null) yield break;

            if (!ignoreWarning) {
                //Prüfe gesamten Song Rastervorraussetzung
                loadingAllowed = (Mathf.CeilToInt(Mathf.CeilToInt(Level.instance.userConfiguratedLevelref.songClip.length*GUI_Sequencer.instance.secondInPixel) / 4096f) <= 8 || Level.instance.userConfiguratedLevelref.songClip.length < 600f);
            }
            
            //Konvertiere Einträge wenn Konvertierung zugelassen ist
            if (loadingAllowed) {
                
                GUI_Sequencer.instance.BuildWaveForm();

                MusicLoaded = true;

                pelsara_PanelManager.ShowScreen("Placement", string.Empty, false, false, false, false);
                
            }
                //Breche und räume auf wenn Konvertierung nicht zugelassen wird
            else {
                MusicLoaded = false;
                pelsara_PanelManager.ShowScreen("MusicLoadWarning", "CenterPanel", true, false, false, false);
                Singleton<TrackingManager>.Instance.TrackEvent("Tryed to load a big song", true);
            }

            // Both flags are reset after every attempt, so a later song is checked again unless
            // IgnoreWarning is used once more.
            loadingAllowed = false;
            ignoreWarning = false;

            yield return null;
        }
    
      //Lädt den Song von Pfad als URL
	IEnumerator LoadPcMusic(string path, int index) {
        Debug.Log("Load music from: " + path);
        if (path != "preconfigured") {
            WWW url = new WWW("file://" + path);
            while (!url.isDone) {
                yield return null;
            }

            // Decoded as WAV only, which is why imported songs are converted to WAV first.
            Level.instance.userConfiguratedLevelref.songClip = url.GetAudioClip(false, false,AudioType.WAV);
            // A file that is missing or not a song ends the load, so the song can be chosen again.
            if (url.error != null || Level.instance.userConfiguratedLevelref.songClip == null) MusicLoaded = false;
            url.Dispose();
        }
        else {
            Debug.Log(Level.instance.userConfiguratedLevelref.songpath);
            // Without an index (-1), songpath is parsed as the index into tracks, so it must be a
            // numeric string within range.
            Level.instance.userConfiguratedLevelref.songClip = Settings.instance.GetTrack(tracks[index != -1 ? index : Int32.Parse(Level.instance.userConfiguratedLevelref.songpath)].title).clip;
        }

        Resources.UnloadUnusedAssets();
        
        yield return null;
	}

    public void LoadMusicFromUrl() {
        assetPath = Level.instance.userConfiguratedLevelref.assetpath;
        persistentData = Application.persistentDataPath;

        ThreadLoadMusicFromUrl();
        GUI_Sequencer.instance.BuildWaveForm();
    }
    
    //Zurück ins Hauptmenu
    void Menu() {
        GUI_Loading.instance.LoadMain();
    }
    
    void ImportMusic() {
        StartCoroutine(Open());
    }

    //Ordner und Filesuche -> Initaler Ordnerpath
    IEnumerator Open() {
		Debug.Log("Opening Import Music");
        // The windowed mode is restored afterwards only if the app was fullscreen before.
        bool wasfullscreen = Screen.fullScreen;
        
        //für Mac
        if (wasfullscreen) {
            Screen.fullScreen = false;
        }

        yield return null;
        string path = OpenFileDialog.instance.OpenDialog();
        if (path != string.Empty) {
        string[] filenameparts = path.Split ('/', '\\');
        string filename = filenameparts [filenameparts.Length - 1];
        // Drops only the extension, so "a.b.mp3" becomes "a.b.wav".
        filename = System.IO.Path.GetFileNameWithoutExtension(filename);

            // Test is the callback, and it reloads the list so the new WAV shows up.
            NAudioConverter.instance.Convert(path, Application.dataPath + pcLoadFolderPath + "/" + filename + ".wav",Test);

        }
        yield return null;
        //für Mac
       if (wasfullscreen) {
            Screen.fullScreen = true;           
        }
    }

    void Test(AudioClip ac) {
        Debug.Log("lala");
        Init();
    }
	
}
