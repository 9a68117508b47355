/*
 * Controls a hidden share panel. Start turns the emitter off. activate plays sounds, shows the
 * emitter, fades the panel in, and records SECRET_SHARE_FOUND locally and in the cloud. StartShare
 * and HideShare fade the panel back out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareCubeControl : MonoBehaviour {

    public GameObject emitter;
    public CanvasGroup Holder;
    

    // Use this for initialization
    void Start () {
        emitter.SetActive(false);
    }
	

    public void activate()
    {
        MusicManagerControl.Get().GetCubeActivated();
        MusicManagerControl.Get().PlayFinal();

        emitter.SetActive(true);


        Holder.blocksRaycasts = true;

        StartCoroutine(AnimateFade(0f, 1f, .5f, 0f));

        Game.Get().SetBoolForKey(Game.SECRET_SHARE_FOUND, true);
        Game.Get().PushToCloud(Game.SECRET_SHARE_FOUND, true);
    }

    public void StartShare()
    {
        MusicManagerControl.Get().PlayButton();
        gameObject.GetComponent<NativeShare>().ShareScreenshotWithText("#qbthegame I found the secret share button");
        // The fade-out waits 1 s, so the panel stays visible for that time while clicks already
        // pass through it.
        StartCoroutine(AnimateFade(1f, 0f, .25f, 1f));
        Holder.blocksRaycasts = false;
    }
   
    public void HideShare()
    {
        MusicManagerControl.Get().PlayButton();
        // Unlike StartShare, closing here also turns the emitter off.
        emitter.SetActive(false);
        StartCoroutine(AnimateFade(1f, 0f, .25f, 0f));
        Holder.blocksRaycasts = false;
    }

    IEnumerator AnimateFade(float fromAlpha, float toAlpha, float duration, float delay)
    {
        yield return new WaitForSeconds(delay);

        for (float t = 0; t < 1; t += Time.deltaTime / duration)
        {
            float easeT = t * t * (3.0f - 2.0f * t);
            Holder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
            yield return null;
        }

        Holder.alpha = toAlpha;
    }
}
