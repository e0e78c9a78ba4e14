/*
 * Holds one row of credits text as three strings plus a flag; serializable so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class CreditsEntry
{
	public string bigEntry;
	public string littleEntry;
	public string buttomLineEntry;
	public bool HeadLine;
}
