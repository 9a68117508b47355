/*
 * Runs the rating screen. The title fades in on Start, one button opens the store page in the
 * browser, and the other fades the screen out and returns to the last played level. That return
 * waits 0.5 s, plays the camera move-out animation, waits another 1.1 s, then loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RateMenu : MonoBehaviour
{
	public Image TitleImage;
	public CanvasGroup Holder;
	void Start()
	{
		// Alpha is zeroed first because AnimateFade starts from the image's current color.
		Color c = TitleImage.color;
		c.a = 0;
		TitleImage.color = c;
		
		StartCoroutine(AnimateFade(TitleImage, 1.0f, 0.5f, 0f));
	}

	public void BackToStart()
	{
		MusicManagerControl.Get().PlayButton();
		// Last played build index, 1 when none is stored. It is not negative here, so
		// LoadLevelDelayed takes the move-out path.
		int newLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
		StartCoroutine(LoadLevelDelayed(newLevel, "", 0.5f));
		StartCoroutine(AnimateFade(TitleImage, 0.0f, 0.5f, 0f));
		StartCoroutine(AnimateFadeHolder(1.0f, 0.0f, 0.25f, 0));
	}

	public void RateOnAppStore()
	{
		MusicManagerControl.Get().PlayButton();
		Application.OpenURL("http://play.google.com/store/apps/details?id=YOUR_APP_ID");	
	}

	// Animate the opacity of an image:
	IEnumerator AnimateFade(Image image, float alpha, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		Color fromColor = image.color;
		Color toColor = fromColor;
		toColor.a = alpha;
		float t = 0f;
		while (t < 1f)
		{
			float easeT = Mathf.Sin(t * Mathf.PI * 0.5f);
			image.color = Color.Lerp(fromColor, toColor, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		image.color = toColor;
	}
	

    IEnumerator LoadLevelDelayed(int level, string name, float delay)
    {
		yield return new WaitForSeconds(delay);

		// A negative level plays the restart animation and loads by name; otherwise the move-out
		// animation plays and the scene loads by build index.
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
	
	// Animate the opacity of the level holder
	IEnumerator AnimateFadeHolder(float fromAlpha, float toAlpha, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		float t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			Holder.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		Holder.alpha = toAlpha;
	}
}
