/*
 * Sets the localisation's current language to English when the component starts.
 */
using UnityEngine;

public class LanguageChanger : MonoBehaviour
{
	private void Start()
	{
		Localization.instance.currentLanguage = "English";
	}

	private void Update()
	{
	}
}
