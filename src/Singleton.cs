using UnityEngine;

/// <summary>
/// One instance of T: the cached one, else the one in the scene, else a new object carrying T.
/// </summary>
public class Singleton<T> : ZComponentBase where T : Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Object.FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
