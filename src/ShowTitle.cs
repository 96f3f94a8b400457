/*
 * Fades this Text in and out once, the first time an object tagged Man enters the trigger. Start
 * hides it by setting alpha to zero. StartShow waits 1 s, raises alpha by fadeSpeed per second
 * until it passes 0.99, holds for 2 s, then lowers it below 0.01. With fadeSpeed 0.5, each fade
 * takes about 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTitle : MonoBehaviour
{
    private Text title;

    private bool isFirstIn = true;//开头和中段共用一个判断是否第一次触发的bool

    public float fadeSpeed = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        title = GetComponent<Text>();
        title.color = new Color(title.color.r, title.color.g, title.color.b, 0);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Man" && isFirstIn)
        {
            isFirstIn = false;
            StartCoroutine(StartShow());
        }
    }
    IEnumerator StartShow()
    {
        yield return new WaitForSeconds(1);
        while(title.color.a< 0.99f)
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, title.color.a + fadeSpeed * Time.deltaTime);
            yield return null;
        }
        yield return new WaitForSeconds(2);
        while(title.color.a>0.01f)
        {
            title.color = new Color(title.color.r, title.color.g, title.color.b, title.color.a - fadeSpeed * Time.deltaTime);
            yield return null;
        }
    }
}
