using UnityEngine;

/// <summary>
/// Finds the instance lazily, once per scene load or disable; null when none exists in the scene.
/// </summary>
public abstract class SingletonComponent<T> : MonoCached where T : class
{
    private static T _instance;

    protected SingletonComponent() { }

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfTypeT<T>();
            }
            return _instance;
        }
    }

    public static TT[] FindObjectsOfTypeT<TT>() where TT : class
    {
        TT[] tts = FindObjectsOfType(typeof(TT)) as TT[];
        return tts;
    }

    public static TT FindObjectOfTypeT<TT>() where TT : class
    {
        TT tt = FindObjectOfType(typeof(TT)) as TT;
        return tt;
    }

    public void OnDisable()
    {
        // Clears the cache so the next access searches the scene again and a disabled object is
        // not returned.
        SingletonComponent<T>._instance = null;
    }

    void OnLevelWasLoaded(int level)
    {
        SingletonComponent<T>._instance = null;

    }


}
