using UnityEngine;

/// <summary>
/// The scene's one T, found lazily. Init runs once, from Awake or from the first Instance,
/// whichever comes first; a destroyed instance is looked up again.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    private bool _initialized;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance != null)
                    _instance.InitOnce();
            }
            return _instance;
        }
    }

    protected virtual void Awake()
    {
        _instance = (T)this;
        InitOnce();
    }

    private void InitOnce()
    {
        if (_initialized)
            return;

        _initialized = true;
        Init();
    }

    public virtual void Init()
    {
    }
}
