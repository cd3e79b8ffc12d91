using UnityEngine;


/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// To prevent that, add `protected T () {}` to your singleton class.
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviourBase where T : MonoBehaviourBase
{

    /// <summary>
    /// One cached instance per T; the lock makes lookup and creation in the getter one step.
    /// </summary>
    private static T _instance;

    private static object _lock = new object();
    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            // Once the application has begun quitting, Instance returns null for the rest
            // of the run, so callers must handle null.
            if (applicationIsQuitting)
            {
                WICore.InternalWarning("[MonoBehaviourSingleton] Instance '" + typeof(T) +
                    "' already destroyed on application quit." + " Won't create again - returning null.");
                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    // With duplicates found in the scene the first one found is returned and
                    // nothing new is created.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        WICore.InternalError("[MonoBehaviourSingleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopenning the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // Created only if none exists in the scene; it survives scene loads
                        // through DontDestroyOnLoad.
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = "(Singleton) " + typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                        WICore.InternalLog("[Singleton] An instance of " + typeof(T) +
                            " is needed in the scene, so '" + singleton +
                            "' was created with DontDestroyOnLoad.");
                    }
                    else
                    {
                        WICore.InternalLog("[Singleton] Using instance already created: " +
                            _instance.gameObject.name);
                    }
                }

                return _instance;
            }
        }
    }

    public void OnDestroy()
    {
        // Clears the cached instance only when this object is it; recreation is blocked only
        // at quit.
        if (_instance == this) _instance = null;
    }

    private void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
