/*
 * Drives level transitions with a full-screen black RawImage. It fades from black when the scene
 * starts. When the player presses Use beside this object, or presses SwitchScence, it fades to
 * black and loads the next build index. Once the ManHealth on "man" reports IsReborn, it fades to
 * black and reloads the current scene. Both fade directions share one alpha value, and Update
 * polls input and then runs the flag-driven fades every frame; a change or reload asked for during
 * the opening fade-in waits until it has finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SwitchScence : MonoBehaviour {
    private bool _isUse;
    private bool _isSwitchScence;
    public float fadeSpeed = 1.5f;
    private float alpha = 1;
    private bool sceneOuting = false;
    private bool sceneStarting = true;
    private ManHealth mh;
    private RawImage rawImage;
    private void Start() {
        mh = GameObject.Find("man").GetComponent<ManHealth>();
        rawImage = GameObject.Find("Canvas/RawImage").GetComponent<RawImage>();
        rawImage.color = new Color(0f, 0f, 0f, 1f);
        rawImage.uvRect = new Rect(0,0,Screen.width,Screen.height);
    }

    void Update() {
        _isUse = Input.GetButtonDown("Use");
        _isSwitchScence = Input.GetButtonDown("SwitchScence");
        SWITCH();
        if(sceneStarting)
            StartScene();
        else if(sceneOuting)
            EndScene();
        else if(mh.IsReborn)
            ReloadScene();
    }
    private void SWITCH() {
        float side = 0.3f;
        Vector3 pos = this.transform.position;
        Vector3 dir = new Vector3(1, 0, 0);
        // Rays of 0.3 units to each side on the Man layer check that the player stands beside this
        // object before Use counts.
        if(Physics2D.Raycast(pos, dir, side, LayerMask.GetMask("Man")) || Physics2D.Raycast(pos, -dir, side, LayerMask.GetMask("Man"))) {
            if(_isUse) {
                sceneOuting = true;
            }
        }
        if(_isSwitchScence) {
            sceneOuting = true;
        }
    }
    // 暗→明
    private void FadeToClear() {
        // With fadeSpeed 1.5 and alpha starting at 1, the image drops below 0.01 after about 0.66
        // seconds.
        alpha -= Time.deltaTime * fadeSpeed;
        rawImage.color = new Color(0, 0, 0, alpha);
    }
    // 明→暗
    private void FadeToBlack() {
        alpha += Time.deltaTime * fadeSpeed;
        rawImage.color = new Color(0, 0, 0, alpha);
    }
    private void StartScene() {
        FadeToClear();
        if(rawImage.color.a < 0.01f) {
            rawImage.color = Color.clear;
            rawImage.enabled = false;
            sceneStarting = false;
            // Resetting alpha to exactly 0 gives a later FadeToBlack a clean start from
            // transparent.
            alpha = 0f;
        }
    }
    public void EndScene() {
        rawImage.enabled = true;
        FadeToBlack();
        if(rawImage.color.a > 0.99f) {
            // Loading fires on the first frame alpha passes 0.99; build index 20 wraps to scene 0,
            // and every other index advances by one.
            if(SceneManager.GetActiveScene().buildIndex == 20) {
                SceneManager.LoadScene(0);
            } else {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }

        }
    }
    public void ReloadScene() {
        rawImage.enabled = true;
        FadeToBlack();
        if(rawImage.color.a > 0.99f) {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
