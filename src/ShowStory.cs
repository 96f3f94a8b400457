using UnityEngine;
using UnityEngine.UI;

public class ShowStory : MonoBehaviour
{
    private Text story;

    public float fadeSpeed = 0.5f;
    // Entering and leaving only set the colours to fade between; Update steps the fade, which takes
    // 1/fadeSpeed seconds and then leaves the text alone.
    private Color from, target;
    private float progress = 1;
    // Start is called before the first frame update
    void Start()
    {
        story = GameObject.Find("Canvas/Story").GetComponent<Text>();
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        from = story.color;
        target = Color.black;
        progress = 0;
        
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        
        // Fades toward transparent from wherever the text is when the player leaves.
        from = story.color;
        target = Color.clear;
        progress = 0;
        
    }
    void Update()
    {
        if (progress < 1)
        {
            progress += fadeSpeed * Time.deltaTime;
            story.color = Color.Lerp(from, target, progress);
        }
    }
}
