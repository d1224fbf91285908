/*
 * Keeps one shared instance per MonoBehaviour type T. Awake keeps the first instance and destroys
 * the game objects of later duplicates; Instance searches the scene when no instance is held and
 * logs a warning if it finds none.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static bool IsInstance
    {
        get { return instance != null; }
    }
	
    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this as T;

        // The kept object survives scene loads.
        DontDestroyOnLoad(this);
    }

    public static T Instance
    {
        get
        {

            if (instance == null || instance.gameObject == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogWarning("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }

            return instance;
        }
    }
}
