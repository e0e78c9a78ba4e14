/*
 * Fills one list row: scenario names are translated through Loka, other names are shown as given,
 * and the background takes the passed color.
 */
using UnityEngine;

public class GUI_LoadLevelLine : MonoBehaviour {

    public UILabel label;
    public UISprite background;

    public void Init(string labelText, Color backColor, bool szenario = false)
    {
        if(!szenario)
            label.text = labelText;
        else
            label.text = SingletonComponent<Loka>.instance.Translate(labelText);
        background.color = backColor;
    }

}
