/*
 * Drives the start menu. On Start it pulses the start label forever, slides the title in, fades
 * the menu in and writes the level label from saved progress. StartGame and LoadScene are the two
 * ways out: each stops every running coroutine, copies the camera background color into
 * CameraControl.colorOrigin, fades the menu out, and hands off to LoadLevelDelayed, which plays a
 * camera animation and then loads a scene. Every animation is a frame-driven coroutine that snaps
 * to its final value after its loop. Update toggles an exit panel on Escape, and ExitGame quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// When the game starts, its parent is turned to 90 degrees on Y and its Animator gets Finished
    /// set.
    /// </summary>
    public GameObject player;

    public Text StartButtonText;
    public Text LastLevelText;
    
    /// <summary>
    /// Group for the whole menu; it fades in on Start and out when leaving.
    /// </summary>
    public CanvasGroup Holder;
    public RectTransform titleTransform;

    public Button LevelSelectButton;
    public Button AboutButton;
    public Button SocialMediaButton;

    public CanvasGroup AndroidHolder;
    /// <summary>
    /// Kept so a later Escape press can stop this exact enumerator, since StopCoroutine needs the
    /// same instance that StartCoroutine received.
    /// </summary>
    IEnumerator androidFade;

    // Use this for initialization
    void Start ()
    {
        // Scale 1.25 with duration 6 means the label grows for 3 s and shrinks for 3 s, repeating
        // until StartGame or LoadScene stops all coroutines.
        StartCoroutine(AnimateStartRepeat(StartButtonText, 1.25f, 6f));
        MoveInTitle();
        FadeIn();

        // The level-60 stars key appends the number to the STARS_FOR_LEVEL prefix, the same way
        // StepCounter builds its key from a build index.
        int lastLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL);
        int overallLevel = Game.Get().GetIntegerForKey(Game.PROGRESS_OVERALL);
        int starsLastLevel = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + "" + 60);

        // Once level 60 has stars, progress and the last played level move to 61 and the label shows 61.
        if (overallLevel == 60 && starsLastLevel > 0)
        {
            Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 61);
            Game.Get().PushToCloud(Game.PROGRESS_OVERALL, 61);
            Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 61);
            Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, 61);
            Game.Get().flush();

            lastLevel = 61;
        }

        // The format gives two digits: 7 shows as LEVEL 07 and 61 as LEVEL 61.
        LastLevelText.text = "LEVEL " + lastLevel.ToString("00");
    }

    void MoveInTitle()
    {
        // toPos is the start point, 500 units below the layout position, and fromPos is the end
        // point. They are passed in that order so the title slides up over 0.3 s and ends where it
        // was placed.
        Vector2 fromPos = titleTransform.anchoredPosition;
        Vector2 toPos = fromPos - new Vector2(0, 500);
        StartCoroutine(AnimateMove(titleTransform, toPos, fromPos, .3f));
    }

    void FadeIn()
    {
        // Alpha is forced to 0 first because AnimateFade starts from whatever alpha the group has
        // at that moment.
        Holder.alpha = 0;
        StartCoroutine(AnimateFade(Holder, 1f, 1));
    }    

    public void StartGame()
    {
        PlayButtonSound();
        // Stops the endless label pulse and any entry animation, so they stop writing scale,
        // position or alpha while the exit animations run.
        StopAllCoroutines();

        CameraControl.colorOrigin = Camera.main.backgroundColor;

        // The saved value is used directly as a build index; with no saved value, the default 1
        // loads build index 1.
        int level = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
        // The scene loads after the 1.1 s delay plus the 1.1 s camera wait, 2.2 s in all.
        StartCoroutine(LoadLevelDelayed(level,"", 1.1f));
        StartCoroutine(AnimateFade(Holder, 0f, 0.3f));

        player.transform.parent.eulerAngles = new Vector3(0,90,0);
        player.GetComponent<Animator>().SetBool("Finished", true);

        // The start label grows 8 times over 0.5 s and is fully faded by the halfway point.
        StartCoroutine(AnimateStart(StartButtonText, 8f, .5f));
        MusicManagerControl.Get().PlayIngameAtmo();
        MusicManagerControl.Get().StopMenu();

    }

    /// <summary>
    /// The -1 level tells LoadLevelDelayed to load by name and play the restart camera animation;
    /// loading starts after 0.25 s plus 1.1 s.
    /// </summary>
    public void LoadScene(string SceneName)
    {
        PlayButtonSound();
        StopAllCoroutines();

        CameraControl.colorOrigin = Camera.main.backgroundColor;
       
        StartCoroutine(LoadLevelDelayed(-1, SceneName, 0.25f));

        StartCoroutine(AnimateFade(Holder, 0f, 0.3f));

        // Only these three names animate a button. Any other name just fades the menu and loads
        // the scene.
        if(SceneName == "LevelSelectNew")
        {
            StartCoroutine(AnimateButton(LevelSelectButton, 8f, 0.5f));

        }
        else if(SceneName == "SocialMediaScene")
        {
            StartCoroutine(AnimateButton(SocialMediaButton, 8f, 0.5f));
            
        }
        else if(SceneName == "SettingsScene")
        {
            StartCoroutine(AnimateButton(AboutButton, 8f, 0.5f));
            
        }
        
        
    }

    /// <summary>
    /// Each half eases with smoothstep t*t*(3-2t). Each half then snaps to its exact target, so the
    /// leftover in t never carries into the next cycle.
    /// </summary>
    IEnumerator AnimateStartRepeat(Text text, float scale, float duration)
    {
        RectTransform rt = text.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        Vector2 toScale = fromScale * scale;

        float durationStep = duration / 2;

        while(true)
        {
            for (float t = 0; t < 1; t += Time.deltaTime / durationStep)
            {
                float easeT = t * t * (3.0f - 2.0f * t);

                rt.localScale = Vector2.Lerp(fromScale, toScale, easeT);
                yield return null;
            }
            rt.localScale = toScale;

            for (float t = 0; t < 1; t += Time.deltaTime / durationStep)
            {
                float easeT = t * t * (3.0f - 2.0f * t);

                rt.localScale = Vector2.Lerp(toScale, fromScale, easeT);
                yield return null;
            }

            rt.localScale = fromScale;
        }
        
    }

    /// <summary>
    /// Grows the button by scale while its image fades. easeT*2 reaches 1 when the smoothstep
    /// reaches 0.5, halfway through, so with 0.5 s the image is clear after 0.25 s and only the
    /// scaling continues. Color.Lerp clamps its t to 0..1.
    /// </summary>
    IEnumerator AnimateButton(Button btn, float scale, float duration)
    {
        Image image = btn.GetComponent<Image>();

        Color fromColor = image.color;
        Color toColor = fromColor;
        toColor.a = 0;

        RectTransform rt = btn.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        Vector2 toScale = fromScale * scale;

        
        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rt.localScale = Vector2.Lerp(fromScale, toScale, easeT);
            image.color = Color.Lerp(fromColor, toColor, easeT*2);
            yield return null;
        }

        image.color = toColor;
        rt.localScale = toScale;
    }

    /// <summary>
    /// Same pattern as AnimateButton, applied to the Text's own color.
    /// </summary>
    IEnumerator AnimateStart(Text text, float scale, float duration)
    {
        Color fromColor = text.color;
        Color toColor = fromColor;
        toColor.a = 0;

        RectTransform rt = text.GetComponent<RectTransform>();

        Vector2 fromScale = rt.localScale;
        Vector2 toScale = fromScale * scale;



        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);

            rt.localScale = Vector2.Lerp(fromScale, toScale, easeT);
            text.color = Color.Lerp(fromColor, toColor, easeT * 2);
            yield return null;
        }


        text.color = toColor;
        rt.localScale = toScale;
    }

    /// <summary>
    /// Sine ease-out: sin(t*pi/2) is already about 0.71 at t = 0.5, so most of the move happens
    /// early. The loop exits without drawing t &gt;= 1, so the final line sets toPos exactly.
    /// </summary>
    IEnumerator AnimateMove(RectTransform rt, Vector2 fromPos, Vector2 toPos, float duration)
    {

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            rt.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        rt.anchoredPosition = toPos;
    }

    /// <summary>
    /// Starts from the group's current alpha, so a fade that was stopped midway continues from
    /// where it stopped.
    /// </summary>
    IEnumerator AnimateFade(CanvasGroup cg, float toAlpha, float duration)
    {
        float fromAlpha = cg.alpha;

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
        }

        cg.alpha = toAlpha;
    }

    /// <summary>
    /// A level below zero loads the scene by name after the restart camera animation. Zero or above
    /// is a build index loaded after the move-out animation. Loading starts after delay plus 1.1 s.
    /// </summary>
    IEnumerator LoadLevelDelayed(int level, string name, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (level < 0)
        {
            Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
        }
        else
        {
            Camera.main.gameObject.GetComponent<CameraControl>().StartMoveOutAnimation();
        }

        yield return new WaitForSeconds(1.1f);

        if (level < 0)
        {
            SceneManager.LoadScene(name);
        }
        else
        {
            SceneManager.LoadScene(level);
        }
    }

    void PlayButtonSound()
    {
        MusicManagerControl.Get().PlayButton();

       
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles the exit panel; interactable tracks whether the panel is open.
            // A fade still running from the last press stops, and the new one continues from there.
            if (androidFade != null)
            {
                StopCoroutine(androidFade);
            }
            if (!AndroidHolder.interactable)
            {
                AndroidHolder.interactable = true;
                AndroidHolder.blocksRaycasts = true;
                androidFade = AnimateFade(AndroidHolder, 1f, 0.25f);
                StartCoroutine(androidFade);
            }
            else
            {
                AndroidHolder.interactable = false;
                AndroidHolder.blocksRaycasts = false;
                androidFade = AnimateFade(AndroidHolder, 0f, 0.25f);
                StartCoroutine(androidFade);
            }
            
            
        }
    }

    /// <summary>
    /// In the Unity editor this call has no effect; it quits only a built player.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}
