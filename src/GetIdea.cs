/*
 * When a "Man"-tagged object enters its trigger, this hands its clip to
 * MusicManager.instance.PlayIdeaMusic and destroys its own game object.
 */
using UnityEngine;

public class GetIdea : MonoBehaviour
{
    GameObject _idea;
    public AudioClip Idea;
    // Start is called before the first frame update
    void Start()
    {
        _idea = transform.gameObject;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Man")
        {
            MusicManager.instance.PlayIdeaMusic(Idea);
            Destroy(_idea);            
        }
    }
}
