/*
 * Maps an IconPart to a sprite name by linear search, returning the first matching entry's name or
 * an empty string.
 */
using UnityEngine;

public class IconToSpriteNameDB : SingletonComponent<IconToSpriteNameDB> {

	public IconToSpriteName[] iconToSpriteName;
	
	public string GetSpriteNameOfIconPart(IconPart iconpart)
	{
		int i;
		int len = iconToSpriteName.Length;
		 for( i = 0; i < len; i++)
		 {
				if( iconToSpriteName[i].part == iconpart)
				{
					return iconToSpriteName[i].spriteName;
				}
		 }
		 return string.Empty;
		
	}
	
}
