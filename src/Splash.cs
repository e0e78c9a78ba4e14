/*
 * Loads the LanguageChoose scene once the splash animation stops playing.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
	public Animation anim;

	private void Load()
	{
		Application.LoadLevel("LanguageChoose");
	}

	private void Update()
	{
		if (!anim.isPlaying)
		{
			Load();
		}
	}
}
