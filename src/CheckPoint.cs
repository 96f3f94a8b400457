/*
 * A trigger zone for the player tagged Man. The Canvas/Story text and the child light sprite fade
 * in while the player is inside and fade out after they leave. Entering and leaving only set
 * flags, and Update steps both alphas by fadeSpeed per second. The first entry also asks
 * MusicManager.instance to play track MusicNum.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheckPoint : MonoBehaviour
{
    // Start is called before the first frame update
    Text story;
    SpriteRenderer light;
    public float fadeSpeed = 0.5f;
    bool isFade = false;
    private bool isStart = false;
    public int MusicNum;
    private bool isFirstIn = true;
    void Start()
    {
        story = GameObject.Find("Canvas/Story").GetComponent<Text>();
       // The story text starts fully transparent, while the light sprite keeps its scene alpha.
       story.color = new Color(story.color.r, story.color.g, story.color.b, 0);
       light = this.transform.Find("light").gameObject.GetComponent<SpriteRenderer>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Man")
        {
            isFade = false;
            isStart = true;
            // Only the first entry into this checkpoint starts music. Later visits just fade
            // again.
            if(isFirstIn == true)
            {
                MusicManager.instance.PlayMusic(MusicNum);
                isFirstIn = false;
            }
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Man")
        {
            // Leaving mid fade-in reverses from the current alpha rather than restarting.
            isFade = true;
            isStart = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // isStart switches the fading on and off, and isFade picks its direction. Both stop checks
        // read only the text alpha, so the light ends wherever the same steps leave it.
        if (isStart)
        {
            if (isFade)
            {
                Fade();
                if (story.color.a < 0.01f)
                {
                    isStart = false;
                }
            }
            else
            {
                Show();
                if(story.color.a > 0.99f)
                {
                    isStart = false;
                }
            }
        }
    }
    void Show()
    {
        // Color does not clamp alpha. With fadeSpeed 0.5, going from 0 to 1 takes about 2 seconds,
        // and the 0.99 stop limits any overshoot to one frame.
        light.color = new Color(light.color.r, light.color.g, light.color.b, light.color.a + fadeSpeed * Time.deltaTime);
        story.color = new Color(story.color.r, story.color.g, story.color.b, story.color.a + fadeSpeed * Time.deltaTime);
    }
    void Fade()
    {
        light.color = new Color(light.color.r, light.color.g, light.color.b, light.color.a - fadeSpeed * Time.deltaTime);
        story.color = new Color(story.color.r, story.color.g, story.color.b, story.color.a - fadeSpeed * Time.deltaTime);
    }
}
