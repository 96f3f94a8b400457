/*
 * Keeps one instance of this object alive across scene loads. The first one to wake becomes the
 * instance and persists, and any later copy destroys its own object.
 */
using UnityEngine;

public class AlwaysPlayBgm : MonoBehaviour
{
    private static AlwaysPlayBgm _instance;

    public static AlwaysPlayBgm instance
    {
        get
        {
            // This lookup covers access to the instance before any Awake has run.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AlwaysPlayBgm>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }
}
