/*
 * Runs the settings screen. Start hides the back arrow and the title and fades them in, and parks
 * the left and right holders 500 units off to each side before sliding them back. The public
 * methods handle the buttons: toggle volume, show or hide the share and rate panels, open external
 * pages, reset saved progress or unlock levels. BackToStart reverses the entry animations and
 * loads the start scene after a camera animation; Escape calls it too. Each panel show or hide
 * flips blocksRaycasts at once and then fades alpha over 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingsMenu : MonoBehaviour
{
    public Button BackButton;
    public Button VolumeButton;

    public Image TitleImage;
    public RectTransform HolderLeft;
    public RectTransform HolderRight;

    public CanvasGroup RateHolder;
    public CanvasGroup ShareHolder;

    // Use this for initialization
    void Start ()
    {
        // The back button's image is read from its first child, so that child must exist and carry
        // an Image.
        Color backColor = BackButton.transform.GetChild(0).GetComponent<Image>().color;
        backColor.a = 0;
        BackButton.transform.GetChild(0).GetComponent<Image>().color = backColor;

        Color titleColor = TitleImage.color;
        titleColor.a = 0;
        TitleImage.color = titleColor;

        
        StartCoroutine(AnimateFade(BackButton.transform.GetChild(0).GetComponent<Image>(), 1f, .5f, 0f));
        StartCoroutine(AnimateFade(TitleImage, 1f, .5f, 0f));

        Vector2 fromPosLeft = HolderLeft.anchoredPosition;
        Vector2 toPosLeft = fromPosLeft - new Vector2(500, 0);
        // The holder moves to the offset point right away, so it is not seen at its layout
        // position during the 0.5 s delay before it slides in.
        HolderLeft.anchoredPosition = toPosLeft;
        StartCoroutine(AnimateMove(HolderLeft, toPosLeft, fromPosLeft, 1f, 0.5f));
        
        Vector2 fromPosRight = HolderRight.anchoredPosition;
        Vector2 toPosRight = fromPosRight + new Vector2(500, 0);
        HolderRight.anchoredPosition = toPosRight;
        StartCoroutine(AnimateMove(HolderRight, toPosRight, fromPosRight, 1f, 0.5f));

    }
    
    public void ToggleVolume()
    {
        MusicManagerControl.Get().PlayButton();
        MusicManagerControl.Get().ToggleMasterVolumen();
    }
    public void ShowShare()
    {
        MusicManagerControl.Get().PlayButton();
        ShareHolder.blocksRaycasts = true;
        // The fade starts from an explicit 0, not the current alpha, so showing an already visible
        // panel jumps it to clear and fades it in again.
        StartCoroutine(AnimateFadeHolder(ShareHolder, 0f, 1f, .5f, 0f));
    }
    public void Share()
    {
        MusicManagerControl.Get().PlayButton();
        // Needs a NativeShare component on this same GameObject.
        GetComponent<NativeShare>().ShareLink();
        HideShare();
    }
    public void HideShare()
    {
        MusicManagerControl.Get().PlayButton();
        ShareHolder.blocksRaycasts = false;
        StartCoroutine(AnimateFadeHolder(ShareHolder, 1f, 0f, .5f, 0f));
    }

    public void ShowRate()
    {
        MusicManagerControl.Get().PlayButton();
        RateHolder.blocksRaycasts = true;
        StartCoroutine(AnimateFadeHolder(RateHolder, 0f, 1f, .5f, 0f));
    }
    public void RateOnAppStore()
    {
        MusicManagerControl.Get().PlayButton();

        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.QBpaid");

        HideRate();
    }

    public void HideRate()
    {
        MusicManagerControl.Get().PlayButton();

        RateHolder.blocksRaycasts = false;
        StartCoroutine(AnimateFadeHolder(RateHolder, 1f, 0f, .5f, 0f));
    }

    public void ShowFacebook()
    {
        MusicManagerControl.Get().PlayButton();
        
        // Opens the app link when NativeFacebook reports the app installed, and the web page
        // otherwise.
        if(NativeFacebook.IsFacebookAppInstalled())
        {
            Application.OpenURL("fb://profile/000000000000000");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/000000000000000/");
        }

    }
    public void BackToStart()
    {
        MusicManagerControl.Get().PlayButton();
       
        // Loads StartScene by name after 0.5 s plus the 1.1 s camera wait.
        StartCoroutine(LoadLevelDelayed(-1, "StartScene", .5f));
        StartCoroutine(AnimateFade(BackButton.transform.GetChild(0).GetComponent<Image>(), 0f, .5f, 0f));
        StartCoroutine(AnimateFade(TitleImage, 0f, .5f, 0f));
        // The holders slide outward from wherever they are now, with no delay, mirroring the
        // offsets used in Start.
        Vector2 fromPosLeft = HolderLeft.anchoredPosition;
        Vector2 toPosLeft = fromPosLeft - new Vector2(500, 0);
        StartCoroutine(AnimateMove(HolderLeft, fromPosLeft, toPosLeft, 1f, 0f));
        
        Vector2 fromPosRight = HolderRight.anchoredPosition;
        Vector2 toPosRight = fromPosRight + new Vector2(500, 0);
        StartCoroutine(AnimateMove(HolderRight, fromPosRight, toPosRight, 1f, 0f));
    }

    /// <summary>
    /// Changes only the alpha channel and keeps RGB. Waits for the delay, then uses a sine
    /// ease-out.
    /// </summary>
    IEnumerator AnimateFade(Image image, float alpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        Color fromColor = image.color;
        Color toColor = fromColor;
        toColor.a = alpha;

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            image.color = Color.Lerp(fromColor, toColor, easeT);
            yield return null;
        }

        image.color = toColor;
    }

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

    IEnumerator AnimateMove(RectTransform rt, Vector2 fromPos, Vector2 toPos, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
            rt.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

            yield return null;
        }

        rt.anchoredPosition = toPos;
    }

    /// <summary>
    /// Clears stored values through resetValues, then sets progress and last played level back to 1
    /// and writes them. Nothing here is pushed to the cloud.
    /// </summary>
    public void Reset()
    {
        Game.Get().resetValues();
        Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 1);
        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);

        Game.Get().flush();
    }

    public void UnlockAll()
    {
        Reset();

        // Keys use a three-digit number, so level 7 becomes LEVEL_FINISHED + "007", the same
        // format StepCounter reads by build index.
        for (int i = 1; i <= 60; i++)
        {
            Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + i.ToString("000"), true);
        }

        // No stars are written for level 60 here, so MainMenu's move to 61 still depends on stars
        // saved elsewhere.
        Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 60);
        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);

        Game.Get().flush();
    }

    /// <summary>
    /// Smoothstep fade between explicit alphas, used for the share and rate panels.
    /// </summary>
    IEnumerator AnimateFadeHolder(CanvasGroup UIHolder, float fromAlpha, float toAlpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);
            UIHolder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
        }

        UIHolder.alpha = toAlpha;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToStart();
        }
    }
}
