using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows and hides screens made of pelsara_Panel components.
/// Arrangement: every pelsara_Panel (with its UIPanel) sits under this manager's object, on a child of
/// a GameObject named like its screen: manager > "Sequencer" > panel objects. The panel's m_PanelName
/// names it within its screen. m_CallTarget is the object holding the screen's component (GUI_Sequencer
/// ...): if m_CallFunctions is set, m_CallOnShow / m_CallOnHide are sent to it when a move starts and
/// m_CallAfterShow / m_CallAfterHide when the panel arrives.
/// A panel is active while shown and turns inactive once it has reached its off pose (its widgets'
/// OnEnable/OnDisable follow the screen); the screens' components sit on the screen objects above
/// the panels, so they are found by FindObjectOfType and run coroutines while hidden. Moves run on
/// real time, so they go on while the pause screen holds Time.timeScale at 0.
/// Flags: ShowScreen's first flag, additive, keeps the other shown panels (overlays pass true). The
/// first flag of the other methods (after TogglePanelToStateInst's state) and ShowScreen's second is
/// instant: the panels take their poses at once and both calls are sent. The two flags after instant
/// (flag2, flag3) are not read: no call settles what they mean.
/// </summary>
public class pelsara_PanelManager : SingletonComponent<pelsara_PanelManager> {

	/// <summary>
	/// The screen shown last without additive: an overlay (help, info, save) leaves it alone, so help
	/// lists the entries of the screen beneath it. Set after the screen's show calls.
	/// </summary>
	public string lastShownScreen;

	const int ON = 0, OFF = 1, OFFAFTER = 2, TOGGLEOFF = 3;
	// Panels under way, with the number of their latest move; an older move of the same panel stops.
	private Dictionary<pelsara_Panel, int> moving = new Dictionary<pelsara_Panel, int>();
	private int moves;

	/// <summary>
	/// Shows every panel of the screen, or only the named one. Unless additive, all other shown panels
	/// are hidden first, so the old screen's DeInit runs before the new screen's Init.
	/// </summary>
	public static void ShowScreen(string screen, string panel = "", bool additive = false, bool instant = false, bool flag2 = false, bool flag3 = false) {
		pelsara_Panel[] panels = instance.GetComponentsInChildren<pelsara_Panel>(true);
		if (!additive) {
			foreach (pelsara_Panel p in panels) if (!In(p, screen, panel)) instance.Hide(p, instant);
		}
		foreach (pelsara_Panel p in panels) if (In(p, screen, panel)) instance.Show(p, instant);
		if (!additive) instance.lastShownScreen = screen;
	}

	public static void HideScreen(string screen, string panel, bool instant, bool flag2 = false, bool flag3 = false) {
		instance.HideScreenInst(screen, panel, instant, flag2, flag3);
	}

	public void HideScreenInst(string screen, string panel, bool instant, bool flag2, bool flag3) {
		foreach (pelsara_Panel p in GetComponentsInChildren<pelsara_Panel>(true)) if (In(p, screen, panel)) Hide(p, instant);
	}

	/// <summary>
	/// Flips the panel between on screen and its ToggleOff pose (its off pose without m_ExtraToggleState).
	/// </summary>
	public static void TogglePanel(string screen, string panel, bool instant, bool flag2, bool flag3) {
		pelsara_Panel p = instance.GetPanelInst(screen, panel);
		instance.TogglePanelToStateInst(screen, panel, p.m_ExtraToggleState ? !p.m_ToggleState : !p.m_Shown, instant, flag2, flag3);
	}

	public void TogglePanelToStateInst(string screen, string panel, bool state, bool instant, bool flag2, bool flag3) {
		pelsara_Panel p = GetPanelInst(screen, panel);
		if (!p.m_ExtraToggleState) {
			if (state) Show(p, instant); else Hide(p, instant);
		} else if (!p.m_Shown || p.m_ToggleState != state) {
			p.m_ToggleState = state;
			if (!p.m_Shown) Show(p, instant);
			else Move(p, state ? ON : TOGGLEOFF, state ? p.m_CallOnShow : p.m_CallOnHide, state ? p.m_CallAfterShow : p.m_CallAfterHide, instant);
		}
	}

	public pelsara_Panel GetPanelInst(string screen, string panel) {
		foreach (pelsara_Panel p in GetComponentsInChildren<pelsara_Panel>(true)) if (In(p, screen, panel)) return p;
		return null;
	}

	public bool ArePanelsMoving() {
		return moving.Count > 0;
	}

	static bool In(pelsara_Panel p, string screen, string panel) {
		return p.transform.parent.name == screen && (panel == "" || p.m_PanelName == panel);
	}

	void Show(pelsara_Panel p, bool instant) {
		if (p.m_Shown) return;
		// A panel at rest enters from its off pose, whichever way it left.
		if (!moving.ContainsKey(p)) Place(p, OFF);
		p.m_Shown = true;
		p.gameObject.SetActive(true);
		Move(p, p.m_ExtraToggleState && !p.m_ToggleState ? TOGGLEOFF : ON, p.m_CallOnShow, p.m_CallAfterShow, instant);
	}

	void Hide(pelsara_Panel p, bool instant) {
		if (!p.m_Shown) return;
		p.m_Shown = false;
		Move(p, p.m_UseAfterOffScreen ? OFFAFTER : OFF, p.m_CallOnHide, p.m_CallAfterHide, instant);
	}

	void Move(pelsara_Panel p, int pose, string call, string afterCall, bool instant) {
		moving[p] = ++moves;
		Call(p, call);
		if (instant || p.m_Duration <= 0) {
			moving.Remove(p);
			Place(p, pose);
			Arrived(p, afterCall);
		} else {
			StartCoroutine(MoveCo(p, moves, pose, afterCall));
		}
	}

	IEnumerator MoveCo(pelsara_Panel p, int move, int pose, string afterCall) {
		Transform t = p.transform;
		Vector3 pos = t.localPosition, scale = t.localScale;
		Quaternion rot = t.localRotation;
		float alpha = p.m_Panel.alpha, start = Time.realtimeSinceStartup, k = 0;
		int latest;
		while (k < 1) {
			yield return null;
			if (!moving.TryGetValue(p, out latest) || latest != move) yield break;
			k = Mathf.Clamp01((Time.realtimeSinceStartup - start) / p.m_Duration);
			float e = p.m_MoveCurve.Evaluate(k);
			t.localPosition = pos + (Pos(p, pose) - pos) * e;
			t.localRotation = Quaternion.Lerp(rot, Rot(p, pose), e);
			t.localScale = scale + (Scale(p, pose) - scale) * e;
			p.m_Panel.alpha = alpha + (Alpha(p, pose) - alpha) * e;
		}
		moving.Remove(p);
		Arrived(p, afterCall);
	}

	void Arrived(pelsara_Panel p, string afterCall) {
		Call(p, afterCall);
		if (!p.m_Shown) p.gameObject.SetActive(false);
	}

	void Place(pelsara_Panel p, int pose) {
		p.transform.localPosition = Pos(p, pose);
		p.transform.localRotation = Rot(p, pose);
		p.transform.localScale = Scale(p, pose);
		p.m_Panel.alpha = Alpha(p, pose);
	}

	void Call(pelsara_Panel p, string function) {
		if (p.m_CallFunctions && !string.IsNullOrEmpty(function)) p.m_CallTarget.SendMessage(function, SendMessageOptions.DontRequireReceiver);
	}

	static Vector3 Pos(pelsara_Panel p, int pose) {
		return new[] { p.m_PositionOnScreen, p.m_PositionOffScreen, p.m_PositionOffAfterScreen, p.m_PositionToggleOff }[pose];
	}

	static Quaternion Rot(pelsara_Panel p, int pose) {
		return new[] { p.m_RotationOnScreen, p.m_RotationOffScreen, p.m_RotationOffAfterScreen, p.m_RotationToggleOff }[pose];
	}

	static Vector3 Scale(pelsara_Panel p, int pose) {
		return new[] { p.m_ScaleOnScreen, p.m_ScaleOffScreen, p.m_ScaleOffAfterScreen, p.m_ScaleToggleOff }[pose];
	}

	static float Alpha(pelsara_Panel p, int pose) {
		return new[] { p.m_AlphaOnScreen, p.m_AlphaOffScreen, p.m_AlphaOffAfterScreen, p.m_AlphaToggleOff }[pose];
	}
}
