/*
 * Waits for the first click or tap, then fades a CanvasGroup in over 0.5 s and loads StartScene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenControl : MonoBehaviour {

    public GameObject[] FadeOutObjects;

    private bool gameStarted;

    public CanvasGroup cg;

    void Start()
    {
        Application.targetFrameRate = 60;

        // Parses the color string into the static field CameraControl.colorOrigin.
        ColorUtility.TryParseHtmlString("#EEEEEEFF", out CameraControl.colorOrigin);
    }

    void FadeOut()
    {
        foreach (GameObject go in FadeOutObjects)
        {
            go.GetComponent<Animator>().SetBool("FadeOut", true);
        }
    }

    void LoadStartScene()
    {
        SceneManager.LoadSceneAsync("StartScene");
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            // gameStarted is set on the first click, so later clicks cannot restart the
            // transition.
            if(!gameStarted)
            {
                gameStarted = true;
                StartCoroutine(Transition(cg, 0, 1, 0.5f));
                GetComponent<Animator>().enabled = false;
            }
        }
    }

    IEnumerator Transition(CanvasGroup cg, float fromAlpha, float toAlpha, float duration)
    {
        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            // The fade is linear, with no easing, and the scene load starts only after alpha has
            // reached its target.
            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
            yield return null;
        }

        cg.alpha = toAlpha;

        LoadStartScene();
    }
    
}
