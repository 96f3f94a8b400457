using UnityEngine;
using UnityEngine.UI;

public class ShowStory : MonoBehaviour
{
    private Text story;

    public float fadeSpeed = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        story = GameObject.Find("Canvas/Story").GetComponent<Text>();
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        // Runs once per enter, so the text moves only fadeSpeed*deltaTime of the way toward black,
        // not a full fade.
        story.color = Color.Lerp(story.color, Color.black, fadeSpeed * Time.deltaTime);
        
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        
        // Same single partial step toward transparent on exit.
        story.color = Color.Lerp(story.color, Color.clear, fadeSpeed * Time.deltaTime);
        
    }
}
