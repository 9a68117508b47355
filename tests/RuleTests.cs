/*
 * Checks the branches behind the feature tests: the progress bump past level 60, the star limits
 * of the step counter, moves that should do nothing, where the finish screen leads, the savepoint
 * rules, an exhausted object pool, and camera and title fades. Tests either start a level through
 * StartLevel or load a menu scene by name after Fresh.Start. Theory rows give worked cases at the
 * edges of each rule.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    static TouchControl Player => GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>();

    /// <summary>
    /// Loads the scene that Host.scenes holds at the level number, advances one frame so the level
    /// has set itself up, and returns that level's MenuControl.
    /// </summary>
    static MenuControl StartLevel(int level)
    {
        Scenes.Load(Host.scenes[level]);
        Host.Frame();
        return MenuControl.instance;
    }

    [Theory]
    [InlineData(3, "LEVEL 61", 61)]
    [InlineData(0, "LEVEL 60", 60)]
    public void StartMenu_MovesProgressFrom60To61OnceLevel60HasStars(int starsFor60, string label, int progress)
    {
        Fresh.Start();
        Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 60);
        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 60);
        Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + "60", starsFor60);

        Scenes.Load("StartScene");
        Host.Frame();

        Assert.Equal(label, Fresh.Find<MainMenu>().LastLevelText.text);
        Assert.Equal(progress, Game.Get().GetIntegerForKey(Game.PROGRESS_OVERALL));
    }

    [Theory]
    [InlineData(4, "04 / 04", true, true, true)]
    [InlineData(6, "06 / 06", true, true, false)]
    [InlineData(7, "07", false, true, false)]
    public void StepCounter_ShowsThreeTwoOrOneStarsAgainstTheLimits(int steps, string text, bool star1, bool star2, bool star3)
    {
        Fresh.Start();
        // Level 8 is marked finished beforehand so that the counter is shown.
        Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + "008", true);
        StartLevel(8);

        StepCounter.instance.UpdateText(steps);
        Host.Run(0.2f);
        // The new count appears only after a delay: at 0.2 seconds the text is still the initial
        // "00 / 04".
        Assert.Equal("00 / 04", StepCounter.instance.GetComponent<Text>().text);
        Host.Run(0.2f);

        Assert.Equal(text, StepCounter.instance.GetComponent<Text>().text);
        Assert.Equal(new[] { star1, star2, star3 }, new[] { StepCounter.instance.Star1.enabled, StepCounter.instance.Star2.enabled, StepCounter.instance.Star3.enabled });
    }

    [Fact]
    public void StepCounter_StaysHiddenForALevelNotFinishedBefore()
    {
        Fresh.Start();
        StartLevel(8);

        // A real move in a level not finished before must still leave the counter and its stars
        // hidden.
        Scenes.Swipe(new Vector3(200, 0, 0));

        Text text = StepCounter.instance.GetComponent<Text>();
        Assert.False(text.enabled);
        Assert.False(StepCounter.instance.Star3.enabled);
        Assert.Equal("00 / 04", text.text);
    }

    [Fact]
    public void Moves_ATapAndAnUndoWithoutMovesChangeNothing()
    {
        Fresh.Start();
        StartLevel(8);
        Vector3 start = GameObject.FindGameObjectWithTag("PlayerContainer").transform.position;

        // A swipe of (20, 10) is short enough to count as a tap, and an undo with no moves
        // recorded must leave both the position and the move count alone.
        Scenes.Swipe(new Vector3(20, 10, 0));
        MenuControl.instance.PerformeUndo();
        Host.Run(0.5f);

        Assert.Equal(start, GameObject.FindGameObjectWithTag("PlayerContainer").transform.position);
        Assert.Equal(0, Player.getMovesDone());
    }

    [Theory]
    [InlineData(6, "Level_07")]
    [InlineData(60, "Level_Final_01")]
    [InlineData(70, "AboutScene")]
    public void FinishScreen_NextLoadsTheNextLevelOrTheFinalAndAboutScenes(int level, string next)
    {
        Fresh.Start();
        MenuControl menu = StartLevel(level);

        menu.LoadNextLevel();
        Host.Run(1.6f);

        Assert.Equal(next, Fresh.Scene);
    }

    [Theory]
    [InlineData(69, 70)]
    [InlineData(70, 70)]
    public void FinishScreen_LevelSelectRecordsTheNextLevelUpTo70(int level, int lastPlayed)
    {
        Fresh.Start();
        MenuControl menu = StartLevel(level);

        menu.LevelSelectAfterFinished();
        Host.Run(1.2f);

        Assert.Equal("LevelSelectNew", Fresh.Scene);
        Assert.Equal(lastPlayed, PersistanceControl.Load().GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
    }

    [Theory]
    [InlineData(1, 0, 2, 0, 0)]
    [InlineData(2, 1, 1, 4, 1)]
    [InlineData(2, 3, 2, 9, 3)]
    public void Savepoint_RecordsByItsSameLevelAndNewLevelRules(int savedLevel, int savedProgress, int condition, float x, int progress)
    {
        Fresh.Start();
        StartLevel(2);
        SavegameManagerControl.save(savedLevel, new Vector3(9, 0, 3), savedProgress);
        SavepointControl savepoint = Fresh.Find<SavepointControl>();
        savepoint.m_myConditionProgressValue = condition;

        savepoint.gameObject.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>());

        Assert.Equal(2, SavegameManagerControl.savedLevelBuildIndex());
        Assert.Equal(x, SavegameManagerControl.savedPlayerStartPos().x);
        Assert.Equal(progress, SavegameManagerControl.savedLevelProgress());
    }

    [Fact]
    public void ObjectPool_GivesNullWhenEveryObjectOfTheTagIsInUse()
    {
        Fresh.Start();
        Scenes.Load("GeneratedLevel");
        Host.Frame();
        ObjectPool pool = ObjectPool.SharedInstance;

        // With every pooled object active, a request gets null. Freeing index 5 makes that exact
        // object the next one handed out.
        pool.pooledObjects.ForEach(o => o.SetActive(true));
        Assert.Null(pool.GetPooledObject("Tile"));
        pool.pooledObjects[5].SetActive(false);
        Assert.Same(pool.pooledObjects[5], pool.GetPooledObject("Tile"));
    }

    [Fact]
    public void Camera_ANewScenesBackgroundEasesFromColorOriginToItsOwn()
    {
        Fresh.Start();
        Host.Frame();
        Scenes.Load("StartScene");
        Host.Frame();
        Camera camera = Camera.main;
        // A new scene's camera background starts at the light grey origin color and has reached
        // the scene's own color by 1.1 seconds.
        Assert.Equal(new Color(238 / 255f, 238 / 255f, 238 / 255f), camera.backgroundColor);

        Host.Run(1.1f);
        Assert.Equal(new Color(0.35f, 0.75f, 0.85f), camera.backgroundColor);
    }

    [Fact]
    public void Settings_TitleKeepsItsOwnTintOnceFadedIn()
    {
        Fresh.Start();
        Scenes.Load("SettingsScene");
        Image title = Fresh.Find<SettingsMenu>().TitleImage;
        // The tint is read before the fade runs, so the check shows the fade changes only
        // visibility and not the color.
        Color tint = title.color;

        Host.Run(0.6f);

        Assert.Equal(tint, title.color);
    }
}
