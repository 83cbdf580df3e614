/*
 * Gives each MonoBehaviour subclass a static Instance that is found in the scene on first use and
 * then cached.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (null == _instance)
                _instance = FindObjectOfType(typeof(T)) as T;

            return _instance;
        }
    }
}
