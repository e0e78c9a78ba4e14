/*
 * On enable, sets the label's font size to size, but only while the active Loka language is lang.
 */
using UnityEngine;

public class LanguageSmaller : MonoBehaviour
{
	public UILabel label;

	public Loka.Language lang;

	public int size;

	private void OnEnable()
	{
		if (SingletonComponent<Loka>.instance.activeLanguage == lang)
		{
			label.fontSize = size;
		}
	}
}
