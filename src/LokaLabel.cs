/*
 * Sets the text of the UILabel on this game object to Loka's translation of key; Loka.TranslateAll
 * calls this for every label.
 */
using UnityEngine;

public class LokaLabel : MonoBehaviour
{

    public string key;
    UILabel _label;
    public UILabel label
    {
        get
        {
            if (_label == null) _label = GetComponent<UILabel>();
            if (_label == null) Debug.Log(gameObject.name);
            return _label;
        }
    }

    public void TranslateLabel()
    {
        label.text = SingletonComponent<Loka>.instance.Translate(key);

    }
}
