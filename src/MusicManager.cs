/*
 * Keeps a single music player alive across scene loads. The first instance to wake claims
 * _instance and persists. Later copies destroy their own object. The instance property looks one
 * up on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    private static MusicManager _instance;
    public static MusicManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MusicManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public AudioClip[] Musics;
    private AudioSource musicAS;

    void Awake()
    {

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }


        

    }
    void Start()
    {
        musicAS = gameObject.GetComponent<AudioSource>();
    }


    /// <summary>
    /// i must be a valid index into Musics. The clip plays once at volume 0.15 and replaces the
    /// current clip.
    /// </summary>
    public void PlayMusic(int i)
    {
        musicAS.clip = Musics[i];
        musicAS.loop = false;

        musicAS.volume = 0.15f;

        musicAS.Play();
    }

    public void PlayIdeaMusic(AudioClip ac)
    {   
        StartCoroutine(Wait(ac));
    }

    /// <summary>
    /// After a 1 s delay, the clip is layered with PlayOneShot over whatever the source is playing.
    /// </summary>
    IEnumerator Wait(AudioClip ac)
    {   
        yield return new WaitForSeconds(1);

        musicAS.PlayOneShot(ac);
        Debug.Log("Play");
    }
}
