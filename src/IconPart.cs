/*
 * Names frame and icon image parts, numbered in declaration order from zero.
 */
using UnityEngine;

public enum IconPart
{
	FrameBogen,
	FrameNormal,
	Frameleft0,
	Frameleft1,
	Frameleft2,
	Frameleft3,
	Frameright1,
	Frameright2,
	Frameright3,
	IconBlink,
	IconChrysantheme,
	IconCrown,
	IconFontaene,
	IconGhost,
	IconKamuro,
	IconKomet,
	IconKugel,
	IconKugeln,
	IconLeave,
	IconPeonyFarb,
	IconPistil,
	IconRing,
	IconSchweif,
	IconKamuroBlink,
	/// <summary>
	/// Alias sharing FrameBogen's value, so the two compare equal.
	/// </summary>
	FrameWide = FrameBogen
}
