using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on each star of the finish screen and fades it out after a delay.
/// </summary>
public class StarAnimationControl : MonoBehaviour
{
    public void StartFadeOut(float delay)
    {
        StartCoroutine(FadeOutDelayed(delay));
    }

    IEnumerator FadeOutDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        GetComponent<Animator>().SetBool("FadeOut", true);
    }
}
