/*
 * Base class that finds and caches one scene instance of T on the first access to instance, which
 * gives null if none exists. The cache is a static field per closed generic type. It is cleared
 * when the component is disabled or a level loads, so the next access searches the scene again.
 */
using UnityEngine;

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
        return FindObjectsOfType(typeof(TT)) as TT[];
    }

    public static TT FindObjectOfTypeT<TT>() where TT : class
    {
        return FindObjectOfType(typeof(TT)) as TT;
    }

    public void OnDisable()
    {
        _instance = null;
    }

    void OnLevelWasLoaded(int level)
    {
        _instance = null;

    }


}
