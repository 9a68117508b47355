/*
 * Drives the in-level menu and the level-finished panel. Buttons and the Escape key first lock
 * further input through menuEnabled, then play a sound and start camera and button animations as
 * coroutines, and load a scene after a delay through Invoke or LoadLevelDelayed. Which level loads
 * comes from the LAST_PLAYED_LEVEL value stored through Game, which LevelSelectAfterFinished
 * advances. ShowLevelFinishedUI and ShowStars are called from outside to present the result. The
 * finished panel is faded through its CanvasGroup, and its buttons then start the next level, a
 * replay or the level select.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{

	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static MenuControl instance;
	public Vector2 startPos;
	public Vector2 endPos;

	public GameObject[] fadeOutObjects;

	public GameObject levelSelectIngame;
	public Button ReloadBtn;
	public Text LevelNumberLabel;
	public GameObject StepCounter;
   
    public GameObject canvasGroup;

	public GameObject[] stars;
	public GameObject[] starsHolder;

	public RectTransform FinishedUI;

	private int selectedLevel;
	/// <summary>
	/// Cleared by the first menu action so repeated taps or Escape presses do nothing; no code in
	/// this class sets it back to true, so only a freshly loaded scene restores it.
	/// </summary>
	private bool menuEnabled = true;
	/// <summary>
	/// wonStars is how many stars ShowStars reveals; currentStar is the index fadeInStar animates
	/// next.
	/// </summary>
	private int wonStars;
	private int currentStar;

	/// <summary>
	/// Cheer lines; ShowLevelFinishedUI puts a random one into child 5 of FinishedUI.
	/// </summary>
	public string[] jubelTexte;


	AudioSource audioSource;
    
	void Start()
	{
		// Added at runtime and kept silent until something plays through it.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = false;
		audioSource.playOnAwake = false;
		audioSource.Stop();

		instance = this;
	}
    
    /// <summary>
    /// Spins the reload button (grows to 1.4 times, turns 180 degrees, shrinks back, 0.2 s per
    /// phase) while the camera plays its restart animation, then reloads the last played level
    /// after 0.75 s.
    /// </summary>
    public void levelRestart()
    {
        if (!menuEnabled)
        {
            return;
        }
        menuEnabled = false;

		MusicManagerControl.Get().PlayButton();

		// start the menu animation
		Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
		StartCoroutine(AnimateReload(ReloadBtn.GetComponent<RectTransform>(), 1.4f, 180, 0.6f));
		Invoke("LoadLastLevelAgain", 0.75f);
	}
    
    /// <summary>
    /// Hides the in-level HUD, moves the level select button to x 0 while resizing it toward 130 by
    /// 130 over 0.5 s, and loads the level select scene after 0.75 s.
    /// </summary>
    public void ShowLevelSelect()
    {
        if (!menuEnabled)
        {
            return;
        }
        menuEnabled = false;

		MusicManagerControl.Get().PlayButton();
		
		ReloadBtn.GetComponent<Image>().enabled = false;
		LevelNumberLabel.enabled = false;
		StepCounter.SetActive(false);

		// start the menu animation
		StartCoroutine(AnimateLevelSelect(levelSelectIngame.GetComponent<RectTransform>(), 0.5f));
		Camera.main.gameObject.GetComponent<CameraControl>().StartRestartAnimation();
		Invoke("LoadLevelSelectScene", 0.75f);
		MusicManagerControl.Get().PlayMenu();

	}
	
	public void LoadLastLevelAgain()
	{
		// Build index of the last played level, 1 when none is stored; the scene is loaded by that
		// index.
		selectedLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
		SceneManager.LoadSceneAsync(selectedLevel);
	}

	public void LoadRatingScene()
	{
		SceneManager.LoadSceneAsync("RateScene");
	}


	public void LoadLevelSelectScene()
	{
		
		SceneManager.LoadSceneAsync("LevelSelectNew");
	}

	#region Level End Menu

	/// <summary>
	/// The next level is the last played plus one. Instead of build index 61 or 71, named scenes
	/// load: finishing 60 opens the final level scene and finishing 70 the about scene. Every case
	/// loads after 1.5 s while the finished panel fades out over 0.25 s.
	/// </summary>
	public void LoadNextLevel()
	{
		MusicManagerControl.Get().PlayButton();
		MusicManagerControl.Get().PlayIngameAtmo();
		StartCoroutine(AnimateReload(FinishedUI.GetChild(2).GetComponent<RectTransform>(), 0.6f, 0, 0.3f));
		
		int newLevel = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1) + 1;
		if (newLevel == 61)
		{
			StartCoroutine(LoadLevelDelayed(-1, "Level_Final_01", 1.5f));
			StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1.0f, 0.0f, 0.25f, 0));
		}
		else if (newLevel == 71)
		{
			StartCoroutine(LoadLevelDelayed(-1, "AboutScene", 1.5f));
			StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1.0f, 0.0f, 0.25f, 0));
		}
		else
		{
			StartCoroutine(LoadLevelDelayed(newLevel, "", 1.5f));
			StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1.0f, 0.0f, 0.25f, 0));
		}
		
		MoveCamOutAfterFinish();
	}

	/// <summary>
	/// Turns the player's parent 90 degrees about Y and starts its outro animation as the camera
	/// fades back; needs an object tagged Player that has a parent and an Animator.
	/// </summary>
	void MoveCamOutAfterFinish()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.transform.parent.rotation = Quaternion.AngleAxis(90, new Vector3(0, 1, 0));
		player.GetComponent<Animator>().SetBool("Outro", true);
		Camera.main.GetComponent<CameraControl>().FadeBack();
	}

	/// <summary>
	/// Replays the same level after 1.1 s, animating child 3 of the finished panel as the pressed
	/// button.
	/// </summary>
	public void ReloadLevelAfterFinished()
	{
		MusicManagerControl.Get().PlayButton();
		int level = Game.Get().GetIntegerForKey(Game.LAST_PLAYED_LEVEL, 1);
		StartCoroutine(LoadLevelDelayed(level, "", 1.1f));
		StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1.0f, 0.0f, 0.25f, 0));
		StartCoroutine(AnimateReload(FinishedUI.GetChild(3).GetComponent<RectTransform>(), 0.6f, 180, 0.6f));
		Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
	}

	public void LevelSelectAfterFinished()
	{
		MusicManagerControl.Get().PlayMenu();
		MusicManagerControl.Get().PlayButton();
		// Example: finishing build index 12 stores 13 locally, pushes it to the cloud and flushes.
		// From index 70 on, the result exceeds 70 and nothing is stored.
		int newLevel = SceneManager.GetActiveScene().buildIndex + 1;
		if (newLevel <= 70)
		{
			Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, newLevel);
			Game.Get().PushToCloud(Game.LAST_PLAYED_LEVEL, newLevel);
			Game.Get().flush();
		}
		StartCoroutine(LoadLevelDelayed(-1, "LevelSelectNew", 1.1f));
		StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 1.0f, 0.0f, 0.25f, 0));
		StartCoroutine(AnimateReload(FinishedUI.GetChild(1).GetComponent<RectTransform>(), 0.6f, 180, 0.6f));
		Camera.main.GetComponent<CameraControl>().StartRestartAnimation();
	}

	/// <summary>
	/// Reveals num stars, one every 0.5 s, and sets the fade-out flag on every holder after 2.5 s;
	/// it also locks the menu.
	/// </summary>
	public void ShowStars(int num)
	{
		menuEnabled = false;
		foreach (GameObject star in starsHolder)
		{
			star.GetComponent<Image>().enabled = true;
		}
		wonStars = num;
		currentStar = 0;
		fadeInStar();
		Invoke("FadeOutAllStars", 2.5f);
	}

	void fadeInStar()
	{
		// Star k gets 1.5 - 0.25k. Stars starting at 0, 0.5 and 1.0 s get 1.5, 1.25 and 1.0, so
		// each start time plus its value is 2.0.
		stars[currentStar].GetComponent<Animator>().SetBool("FadeIn", true);
		stars[currentStar].GetComponent<StarAnimationControl>().StartFadeOut(1.5f - currentStar * 0.25f);
		currentStar++;
		// The current star is animated before the count is checked; the following stars chain
		// through Invoke.
		if (currentStar < wonStars)
		{
			Invoke("fadeInStar", 0.5f);
		}
	}

	void FadeOutAllStars()
	{
		foreach (GameObject star in starsHolder)
		{
			star.GetComponent<Animator>().SetBool("FadeOut", true);
		}
	}

	/// <summary>
	/// Locks the in-level controls, prepares the panel's stars, level label, step count and cheer
	/// text, then fades the panel in over 0.25 s.
	/// </summary>
	public void ShowLevelFinishedUI(int starsThisTry)
	{
		MusicManagerControl.Get().ReduceIngameAtmo();


		levelSelectIngame.GetComponent<Button>().interactable = false;
		ReloadBtn.interactable = false;
		StepCounter.GetComponent<StepCounter>().HideStars(0f);
		LevelNumberLabel.enabled = false;

		int curLevel = SceneManager.GetActiveScene().buildIndex;
		
		
		// Star images under child 4 keep their own color but start fully transparent; lightColor2
		// is the same color at full alpha.
		Color lightColor = FinishedUI.GetChild(4).GetChild(0).GetComponent<Image>().color;
		lightColor.a = 0;
		FinishedUI.GetChild(4).GetChild(0).GetComponent<Image>().color = lightColor;
		FinishedUI.GetChild(4).GetChild(1).GetComponent<Image>().color = lightColor;
		FinishedUI.GetChild(4).GetChild(2).GetComponent<Image>().color = lightColor;
		
		Color lightColor2 = lightColor;
		lightColor2.a = 1.0f;
		
		// Each won star shrinks from 13 times to 1.3 times child 0's scale: scale1 is 1.3 times,
		// and scale2 is ten times scale1.
		Vector2 scale1 = FinishedUI.GetChild(4).GetChild(0).GetComponent<RectTransform>().localScale * 1.3f;
		Vector2 scale2 = scale1 * 10;
		
		// Star i starts after 0.8 + 0.5i s, so three stars appear at 0.8, 1.3 and 1.8 s, each with
		// its sound. At most 3 fits here, since child 3 holds the level label.
		for (int i = 0; i < starsThisTry; i++)
		{
			StartCoroutine(AnimateFadeAndScale(FinishedUI.GetChild(4).GetChild(i).GetComponent<Image>(), lightColor, lightColor2, scale2, scale1, 0.5f, i * 0.5f + 0.8f));
			StartCoroutine(PlaySoundDelayed(i, i * 0.5f + 0.8f));
		}
		
		FinishedUI.GetChild(4).GetChild(3).GetComponent<Text>().text = "-  " + curLevel + "  -";
		
		// Counts the displayed moves from 0 up to the player's move count over 1 s after a 0.8 s
		// delay; needs objects tagged Player and StarCondition.
		StartCoroutine(AnimateSteps(FinishedUI.GetChild(4).GetChild(7).GetComponent<Text>(), 0, GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().getMovesDone(), 1.0f, 0.8f));

		// Random.Range with ints excludes the upper bound, so any index of jubelTexte can be
		// picked.
		string luckyText = jubelTexte[Random.Range(0, jubelTexte.Length)];
		FinishedUI.GetChild(5).GetComponent<Text>().text = "* " + luckyText + " *";

		StartCoroutine(AnimateShowLevelFinishedUI(FinishedUI, 0.0f, 1.0f, 0.25f, 0));
	}

	IEnumerator PlaySoundDelayed(int i, float delay)
	{
		yield return new WaitForSeconds(delay);
		MusicManagerControl.Get().GetStar(i);
	}
	
	/// <summary>
	/// Shows steps as two digits against the three-star limit, e.g. "07 : 12". The cast truncates,
	/// so toSteps is shown only by the assignment after the loop.
	/// </summary>
	IEnumerator AnimateSteps(Text text, int fromSteps, int toSteps, float duration, float delay)
	{
		string minStars = GameObject.FindGameObjectWithTag("StarCondition").GetComponent<StarConditionControl>().getStar3().ToString("00");
		text.text = "00 : " + minStars;
		
		yield return new WaitForSeconds(delay);

		float t = 0f;
		while (t < 1f)
		{
			int steps = (int)Mathf.Lerp(fromSteps, toSteps, t);
			text.text = steps.ToString("00") + " : " + minStars;

			yield return 0;
			t += Time.deltaTime / duration;
		}
		text.text = toSteps.ToString("00") + " : " + minStars;
	}
	
	// Handle Undo / Go Back:
	public void PerformeUndo()
	{
		UndoManager.Get().PerformUndo();
	}

	// Animate the swelling and fading of a colored image.
	IEnumerator AnimateFadeAndScale(Image image, Color fromColor, Color toColor, Vector2 fromScale, Vector2 toScale, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		RectTransform rt = image.GetComponent<RectTransform>();
		float t = 0f;
		while (t < 1f)
		{
			// Smoothstep easing: t 0.25 gives 0.156, 0.5 gives 0.5, 0.75 gives 0.844. The loop can
			// end with t just under 1, so the end values are set afterwards.
			float easeT = t * t * (3f - 2f * t);
			image.color = Color.Lerp(fromColor, toColor, easeT);
			rt.localScale = Vector2.Lerp(fromScale, toScale, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		rt.localScale = toScale;
		image.color = toColor;
	}

	// Animate the opacity of a rectangle.
	IEnumerator AnimateShowLevelFinishedUI(RectTransform rect, float fromAlpha, float toAlpha, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);
		CanvasGroup cg = rect.GetComponent<CanvasGroup>();
		float t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			cg.alpha = Mathf.Lerp(fromAlpha, toAlpha, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		cg.alpha = toAlpha;
		// A panel faded to alpha 0 stops taking clicks and raycasts; only a positive target alpha
		// makes it usable again.
		cg.interactable = toAlpha > 0;
		cg.blocksRaycasts = toAlpha > 0;
	}
    #endregion

	// Animate the level select button.
	IEnumerator AnimateLevelSelect(RectTransform rect, float duration)
	{
		// Only x moves, to 0; y stays, while the size eases toward 130 by 130.
		Vector2 fromPos = rect.anchoredPosition;
		Vector2 toPos = new Vector2(0, rect.anchoredPosition.y);

		Vector2 fromScale = rect.sizeDelta;
		Vector2 toScale = new Vector2(130, 130);
		
		float t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);

			rect.sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
			rect.anchoredPosition = Vector2.Lerp(fromPos, toPos, easeT);

			yield return 0;
			t += Time.deltaTime / duration;
		}
		rect.anchoredPosition = toPos;
	}

	//Animate the reload button.
	IEnumerator AnimateReload(RectTransform rect, float scale, int rotation, float duration)
	{
		Vector3 fromAngle = rect.eulerAngles;
		Vector3 toAngle = fromAngle + new Vector3(0, 0, rotation);

		Vector2 fromScale = rect.sizeDelta;
		Vector2 toScale = fromScale * scale;

		// The duration is split into three equal phases: grow, rotate by rotation degrees about Z,
		// shrink back. For example, 0.6 s gives 0.2 s per phase.
		float durationStep = duration / 3;

		float t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			rect.sizeDelta = Vector2.Lerp(fromScale, toScale, easeT);
			yield return 0;
			t += Time.deltaTime / durationStep;
		}
		rect.sizeDelta = toScale;

		t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			rect.eulerAngles = Vector3.Lerp(fromAngle, toAngle, easeT);
			yield return 0;
			t += Time.deltaTime / durationStep;
		}
		rect.eulerAngles = toAngle;

		t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			rect.sizeDelta = Vector2.Lerp(toScale, fromScale, easeT);
			yield return 0;
			t += Time.deltaTime / durationStep;
		}
		rect.sizeDelta = fromScale;
	}

	IEnumerator LoadLevelDelayed(int LevelNumber, string LevelName, float delay)
	{
		yield return new WaitForSeconds(delay);
		// A negative LevelNumber means load by scene name; otherwise load by build index.
		if (LevelNumber < 0)
		{
			SceneManager.LoadScene(LevelName);
		}
		else
		{
			SceneManager.LoadScene(LevelNumber);
		}
	}

	public void Capture()
	{
		// Writes a screenshot at twice the screen resolution into the data folder as capture.png.
		ScreenCapture.CaptureScreenshot(Application.dataPath + "/" + "capture.png", 2);
	}

	void Update()
	{
		// Escape goes through the same menuEnabled guard as the level select button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
				ShowLevelSelect();
		}
	}

}
