/*
 * Shows the step count and star rating for the current level, but only if this level's build index
 * is saved as finished. Start stores the static instance, reads the two step limits from the
 * object tagged StarCondition, and reads the finished flag. After that, callers report steps
 * through UpdateText, which redraws after 0.3 s, and HideStars clears the display after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Text))]
public class StepCounter : MonoBehaviour {

    public static StepCounter instance;


    public Image Star1;
    public Image Star2;
    public Image Star3;

    private int maxStepsFor3Stars;
    private int maxStepsFor2Stars;

    
    

    private Text text;
    private GameObject starConditionManager;
    private bool levelFinished;
    private int currentSteps;
    private int starsForLevel;

    // Use this for initialization
	void Start () {

        instance = this;


        starConditionManager = GameObject.FindGameObjectWithTag("StarCondition");
        maxStepsFor3Stars = starConditionManager.GetComponent<StarConditionControl>().getStar3();
        maxStepsFor2Stars = starConditionManager.GetComponent<StarConditionControl>().getStar2();

        text = GetComponent<Text>();
        // The key is LEVEL_FINISHED plus the three-digit build index, for example "005" for index
        // 5.
        levelFinished = Game.Get().GetBoolForKey(Game.LEVEL_FINISHED + SceneManager.GetActiveScene().buildIndex.ToString("000"), false);
        starsForLevel = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + "" + SceneManager.GetActiveScene().buildIndex, 0);

        text.text = currentSteps.ToString("00") + " / " + maxStepsFor3Stars.ToString("00");
        UpdateText(currentSteps);

        // The text and stars stay hidden unless this level has been finished before.
        text.enabled = levelFinished;

            Star1.enabled = levelFinished;
            Star2.enabled = levelFinished;
            Star3.enabled = levelFinished;
    }
    

    public void UpdateText(int steps)
    {
        // Until the level has been finished once, step updates are ignored and nothing is shown.
        if(!levelFinished)
        { return; }

        currentSteps = steps;

        StartCoroutine(UpdateTextAnimated(currentSteps));
       
    }

    IEnumerator UpdateTextAnimated(int steps)
    {
        // Reads the field currentSteps, not the parameter, so two calls within 0.3 s both show the
        // newer count.
        yield return new WaitForSeconds(0.3f);

        // With star3 at 10 and star2 at 14: 8 steps shows "08 / 10" with all three stars, 12 steps
        // shows "12 / 14" with Star1 and Star2, and 20 steps shows just "20" with only Star2.
        if (currentSteps <= maxStepsFor3Stars)
        {
            text.text = currentSteps.ToString("00") + " / " + maxStepsFor3Stars.ToString("00");
            Star1.enabled = true;
            Star2.enabled = true;
            Star3.enabled = true;
        }
        else if (currentSteps <= maxStepsFor2Stars)
        {
            text.text = currentSteps.ToString("00") + " / " + maxStepsFor2Stars.ToString("00");
            Star1.enabled = true;
            Star2.enabled = true;
            Star3.enabled = false;
        }
        else
        {
            text.text = currentSteps.ToString("00");
            Star1.enabled = false;
            Star2.enabled = true;
            Star3.enabled = false;
        }
    }

    public void HideStars(float delay)
    {
        StartCoroutine(HideStarsDelay(delay));
    }

    IEnumerator HideStarsDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Star1.enabled = false;
        Star2.enabled = false;
        Star3.enabled = false;

        text.enabled = false;
    }
    
}
