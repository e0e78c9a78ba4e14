using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: plays the engine's part. It loads the first scene (the splash, then the language
/// window, then the main menu, as the game goes on by itself) and runs the player loop, reading the
/// player's input from standard input, one action a line:
///   &lt;object&gt; &lt;message&gt; [argument]   send the message as a button (or NGUI) would
///   set &lt;object&gt; &lt;value&gt;            move a slider or pick a popup list's item
///   type &lt;object&gt; [text]            put the text into that object's UIInput (none clears it)
///   wait &lt;seconds&gt;                  run frames for that long
///   button &lt;name&gt;                   press an input button (as "Pause") for the next frame
///   mouse &lt;x&gt;,&lt;y&gt; [down|up]        move the mouse to a screen point, pressing or releasing there
///   quit
/// Lines starting with # are comments; a word in double quotes may hold spaces. OnPress/OnDrag/OnClick
/// go through a pointer as NGUI's UICamera would: it sets its event state, moves the mouse and, on a
/// release after a drag, sends OnDrop to what lies under the pointer.
/// </summary>
public static class Program
{
	const float Dt = 1f / 60f, AfterLine = 0.3f;
	static GameObject pressed;
	static bool dragged;
	static string lastScreen;

	public static int Main(string[] args)
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		string data = Environment.GetEnvironmentVariable("GAME_DATA"), persistent = Environment.GetEnvironmentVariable("GAME_PERSISTENT");
		if (!string.IsNullOrEmpty(data)) Application.dataPath = data;
		if (!string.IsNullOrEmpty(persistent)) Application.persistentDataPath = persistent;
		Debug.Log("Data: " + Application.dataPath + "  Persistent: " + Application.persistentDataPath);
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (line.StartsWith("#")) { Console.WriteLine(line); continue; }
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			Do(line);
			Run(AfterLine);
			if (EngineLoop.HasQuit) break;
		}
		Application.Quit();
		return 0;
	}

	/// <summary>Starts the game as the engine does: the first scene (the splash) is loaded, and the
	/// loop runs until its animation has ended and the next scene stands.</summary>
	public static void Start()
	{
		lastScreen = null;
		Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
		Scene.Start();
		do Run(AfterLine); while (Application.loadedLevelName == "Splash");
	}

	public static void Run(float seconds)
	{
		EngineLoop.Run(seconds, Dt);
		pelsara_PanelManager manager = pelsara_PanelManager.instance;
		string screen = manager != null ? manager.lastShownScreen : Application.loadedLevelName;
		if (screen == lastScreen) return;
		lastScreen = screen;
		if (manager == null) { Console.WriteLine("[scene " + screen + "]"); return; }
		string show = "";
		if (Array.IndexOf(Venue, screen) >= 0)
		{
			UserConfiguredLevel l = Level.instance.userConfiguratedLevelref;
			if (l != null) show = "  show \"" + l.name + "\": " + l.placedObjects.Length + " racks placed, " + l.timeTriggers.Length + " triggers, song " + (l.songClip != null ? l.songClip.name : "-");
		}
		if (screen == "Result")
		{
			GUI_Result r = (GUI_Result)Object.FindObjectOfType(typeof(GUI_Result));
			show += "  stars: beat " + Lit(r.beatSyncSprites) + ", heights " + Lit(r.hightLevesSprites) + ", variation " + Lit(r.effectVariationSprites) + ", overall " + Lit(r.overAllSprites);
		}
		Console.WriteLine("[screen " + screen + "]" + show);
	}

	// The screens of a venue, where a show is open.
	static readonly string[] Venue = { "MusicLoad", "Placement", "Sequencer", "InGame", "Result", "SaveLevel", "SaveAndExitLevel", "InGameFrameInfo" };

	static string Lit(UISprite[] stars) => stars.Count(s => s.color == Color.white) + "/" + stars.Length;

	/// <summary>One line of the player's input (see the class summary).</summary>
	public static void Do(string line)
	{
		string[] p = Words(line, 3);
		if (p[0] == "wait") { Run(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture)); return; }
		if (p[0] == "button" && p.Length > 1) { Input.SetButtonDown(p[1]); return; }
		if (p[0] == "mouse" && p.Length > 1) { Mouse(p[1], p.Length > 2 ? p[2] : null); return; }
		if (p[0] == "type" && p.Length > 1)
		{
			GameObject t = Find(p[1]);
			UIInput input = t != null ? t.GetComponent<UIInput>() : null;
			if (input != null) input.value = p.Length > 2 ? p[2] : "";
			else if (t != null) Debug.LogError(p[1] + " has no UIInput");
			return;
		}
		if (p[0] == "set" && p.Length == 3) { Set(p[1], p[2]); return; }
		if (p.Length < 2) { Debug.LogError("Unknown action: " + line); return; }
		GameObject go = Find(p[0]);
		if (go == null) return;
		string arg = p.Length > 2 ? p[2] : null;
		switch (p[1])
		{
			case "OnPress": Press(go, arg == null || bool.Parse(arg)); break;
			case "OnDrag": Drag(go, (Vector2)Convert(arg, typeof(Vector2))); break;
			case "OnClick": if (Scene.UICam != null) Point(go.transform.position); Send(go, "OnClick", null); break;
			default: Send(go, p[1], arg); break;
		}
	}

	/// <summary>
	/// The line's words; the last of at most max words holds the rest of the line as it is. A word in
	/// double quotes may hold spaces: "Twin Peony" OnPress true; "" is an empty word.
	/// </summary>
	static string[] Words(string s, int max = int.MaxValue)
	{
		var words = new System.Collections.Generic.List<string>();
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == ' ') continue;
			if (words.Count == max - 1) { words.Add(s.Substring(i)); break; }
			bool quoted = s[i] == '"';
			int start = quoted ? i + 1 : i, end = s.IndexOf(quoted ? '"' : ' ', start);
			if (end < 0) end = s.Length;
			words.Add(s.Substring(start, end - start));
			i = end;
		}
		return words.ToArray();
	}

	/// <summary>Moves a slider to a value from 0 to 1, or picks one of a popup list's items, as the
	/// player does; the widget runs its change handlers.</summary>
	static void Set(string name, string value)
	{
		GameObject go = Find(name);
		if (go == null) return;
		UISlider slider = go.GetComponent<UISlider>();
		UIPopupList popup = go.GetComponent<UIPopupList>();
		try
		{
			if (slider != null) slider.value = (float)Convert(value, typeof(float));
			else if (popup != null && popup.items.Contains(value)) popup.value = value;
			else Debug.LogError(name + (popup != null ? " has no item " + value : " has no UISlider or UIPopupList"));
		}
		catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	static GameObject Find(string name)
	{
		GameObject go = Scene.Find(name);
		if (go == null) Debug.LogError("No object " + name);
		return go;
	}

	// ---- the pointer, as NGUI's UICamera drives it ----

	static void Point(Vector3 world)
	{
		Input.mousePosition = Scene.UICam.WorldToScreenPoint(world);
		Hover();
	}

	/// <summary>What lies under the mouse now, as UICamera finds it when the mouse moves.</summary>
	static void Hover()
	{
		UICamera.current = Scene.UICam.GetComponent<UICamera>();
		UICamera.currentTouchID = -1;
		UICamera.lastTouchPosition = Input.mousePosition;
		Ray ray = Scene.UICam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		Physics.Raycast(ray, out hit, 5000f, 1 << Scene.UILayer);
		UICamera.lastHit = hit;
		UICamera.hoveredObject = hit.collider != null ? hit.collider.gameObject : null;
	}

	/// <summary>The mouse at a point of the screen, for what has no UI object to name (a rack in the
	/// venue): "down" presses the left button there, "up" releases it, none moves (drags while held).</summary>
	static void Mouse(string at, string button)
	{
		Input.mousePosition = (Vector2)Convert(at, typeof(Vector2));
		Hover();
		if (button != null) Input.SetMouseButton(0, button == "down");
	}

	static void Press(GameObject go, bool down)
	{
		if (down)
		{
			pressed = go;
			dragged = false;
			Point(go.transform.position);
			EngineLoop.Frame(Dt); // the pointer reaches the object a frame before its button goes down
			Input.SetMouseButton(0, true);
			Send(go, "OnPress", "true");
			return;
		}
		Hover();
		Send(go, "OnPress", "false");
		Input.SetMouseButton(0, false);
		GameObject hovered = UICamera.hoveredObject;
		if (dragged && hovered != null && hovered != go) hovered.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
		else if (!dragged && hovered == go) Send(go, "OnClick", null);
		pressed = null;
		dragged = false;
	}

	static void Drag(GameObject go, Vector2 delta)
	{
		if (go != pressed) Press(go, true);
		dragged = true;
		Input.mousePosition += (Vector3)delta;
		Hover();
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	// ---- messages ----

	// NGUI's own events, which NGUI sends whether or not anything receives them
	static readonly string[] NGUIEvents = { "OnPress", "OnClick", "OnDrag", "OnDrop" };

	/// <summary>
	/// Sends the message to the object's components with the argument turned into the receiver's
	/// parameter type. A method that a message cannot reach (static, or with more parameters, as
	/// pelsara_PanelManager.ShowScreen and HideScreen) is called as the editor-wired button did.
	/// </summary>
	static void Send(GameObject go, string message, string arg)
	{
		// further words fill further parameters: "PanelManager ShowScreen Help Panel true"
		string[] words = arg == null ? new string[0] : Words(arg);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = Method(mb.GetType(), message, words.Length);
			if (m == null) continue;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length <= 1 && words.Length == 1) arg = words[0];
			if (!m.IsStatic && ps.Length <= 1)
			{
				object a = ps.Length > 0 ? Convert(arg, ps[0].ParameterType) : null;
				if (a == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
				return;
			}
			if (ps.Length <= 1) words = arg == null ? new string[0] : new[] { arg };
			object[] all = ps.Select((pi, i) => i < words.Length ? Convert(words[i], pi.ParameterType) : pi.DefaultValue).ToArray();
			try
			{
				if (m.Invoke(m.IsStatic ? null : mb, all) is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace); }
			return;
		}
		if (Array.IndexOf(NGUIEvents, message) < 0) Debug.LogError(go.name + " has no receiver for " + message);
	}

	static MethodInfo Method(Type t, string name, int given)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] ps = m.GetParameters();
				int required = ps.Count(pi => !pi.IsOptional);
				if (m.Name == name && !m.ContainsGenericParameters && required <= given && (ps.Length > 0 || given == 0)) return m;
			}
		return null;
	}

	static object Convert(string s, Type t)
	{
		if (s == null) return null;
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		if (t == typeof(bool)) return bool.Parse(s);
		if (t == typeof(int)) return int.Parse(s, inv);
		if (t == typeof(float)) return float.Parse(s, inv);
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(Vector2))
		{
			float[] v = s.Split(',').Select(x => float.Parse(x, inv)).ToArray();
			return new Vector2(v[0], v[1]);
		}
		return s;
	}
}
