/*
 * A serializable pairing of an IconPart with the name of a sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class IconToSpriteName
{
	public IconPart part;

	public string spriteName;
}
