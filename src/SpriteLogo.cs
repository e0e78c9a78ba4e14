/*
 * Each frame, shows germantex for German and othertex for any other Loka language, then sizes the
 * texture pixel-perfect.
 */
using UnityEngine;

public class SpriteLogo : MonoBehaviour
{
	public UITexture uitex;

	public Texture2D germantex;

	public Texture2D othertex;

	private void Update()
	{
		// Nothing changes while no Loka instance exists.
		if (SingletonComponent<Loka>.instance)
		{
			if (SingletonComponent<Loka>.instance.activeLanguage == Loka.Language.German)
			{
				uitex.mainTexture = germantex;
				uitex.MakePixelPerfect();
			}
			else
			{
				uitex.mainTexture = othertex;
				uitex.MakePixelPerfect();
			}
		}
	}
}
