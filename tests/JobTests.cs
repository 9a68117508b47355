/*
 * Drives each game feature end to end through scene loads, taps, swipes and key presses, then
 * checks the scenes, UI, audio and saved data that result. Every test begins with Fresh.Start, and
 * most then load a scene and advance at least one Host.Frame before reading its components. Time
 * is advanced only through Host.Run, so each wait is sized to outlast the fade or delay being
 * checked. The saved game is read back through PersistanceControl.Load, so the checks cover what
 * was persisted and not just the in-memory Game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, driven as a player would.</summary>
public class JobTests
{
    /// <summary>
    /// A 200-pixel swipe along x with no vertical part, which moves the player one tile in +x.
    /// </summary>
    static readonly Vector3 Right = new Vector3(200, 0, 0);

    /// <summary>
    /// The moving parent of the player. Its position is the tile the player stands on, with a
    /// height of 0.9 in the levels.
    /// </summary>
    static Transform Container => GameObject.FindGameObjectWithTag("PlayerContainer").transform;

    /// <summary>
    /// Presses the key, advances one frame, then runs the given seconds so any fade or scene load
    /// the key starts has time to finish.
    /// </summary>
    static void Key(KeyCode key, float seconds)
    {
        Host.Key(key);
        Host.Frame();
        Host.Run(seconds);
    }

    [Fact]
    public void Job01_SplashFirstTapFadesInAndLoadsStartSceneOnce()
    {
        Fresh.Start();
        // The handler is attached before the first tap so that every load caused by either tap is
        // counted.
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        CanvasGroup overlay = Fresh.Find<SplashScreenControl>().cg;

        // The first tap starts the fade. An alpha strictly between 0.1 and 0.9 after 0.2 seconds
        // shows it is still in progress, and the second tap lands during that fade, so a single
        // load proves a second tap cannot trigger another one.
        Scenes.Tap(Vector3.zero);
        Host.Run(0.2f);
        Assert.InRange(overlay.alpha, 0.1f, 0.9f);
        Scenes.Tap(Vector3.zero);
        Host.Run(1f);

        Assert.Equal("StartScene", Fresh.Scene);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void Job02_StartMenuShowsTheLastLevelAndStartLoadsItWithTheIngameMusic()
    {
        Fresh.Start();
        // Level 7 is shown zero-padded as "LEVEL 07", and starting loads "Level_07".
        Game.Get().SetIntegerForKey(Game.LAST_PLAYED_LEVEL, 7);
        Scenes.Load("StartScene");
        Host.Frame();
        MainMenu menu = Fresh.Find<MainMenu>();
        Assert.Equal("LEVEL 07", menu.LastLevelText.text);
        // Audio source 1 plays in the menus and source 2 in the levels, so starting a level swaps
        // one for the other.
        Assert.True(Fresh.Audio[1].isPlaying);

        menu.StartGame();
        Host.Run(2.5f);

        Assert.Equal("Level_07", Fresh.Scene);
        Assert.False(Fresh.Audio[1].isPlaying);
        Assert.True(Fresh.Audio[2].isPlaying);
    }

    [Fact]
    public void Job03_StartMenuButtonsLoadTheirScenesAndEscapeTogglesTheExitPanel()
    {
        Fresh.Start();
        Scenes.Load("StartScene");
        MainMenu menu = Fresh.Find<MainMenu>();

        // Each Escape flips the exit panel between fully shown and interactable, and hidden and
        // inert.
        Key(KeyCode.Escape, 0.5f);
        Assert.True(menu.AndroidHolder.interactable);
        Assert.Equal(1f, menu.AndroidHolder.alpha);
        Key(KeyCode.Escape, 0.5f);
        Assert.False(menu.AndroidHolder.interactable);
        Assert.Equal(0f, menu.AndroidHolder.alpha);

        menu.ExitGame();
        Assert.Contains("Application.Quit", Fresh.Log.ToString());
        menu.LoadScene("SocialMediaScene");
        Host.Run(1.5f);
        Assert.Equal("SocialMediaScene", Fresh.Scene);
    }

    [Fact]
    public void Job04_SettingsSlideInAndTheirButtonsAct()
    {
        Fresh.Start();
        Scenes.Load("SettingsScene");
        SettingsMenu settings = Fresh.Find<SettingsMenu>();
        Host.Frame();
        // The left holder starts 500 units off to the left and has slid fully in by 1.6 seconds.
        Assert.Equal(-500f, settings.HolderLeft.anchoredPosition.x);
        Host.Run(1.6f);
        Assert.Equal(0f, settings.HolderLeft.anchoredPosition.x);

        // Toggling twice must return the global volume to 1, so the mute is a plain on/off switch.
        settings.ToggleVolume();
        Assert.Equal(0f, AudioListener.volume);
        settings.ToggleVolume();
        Assert.Equal(1f, AudioListener.volume);

        settings.ShowRate();
        Host.Run(0.6f);
        Assert.Equal(1f, settings.RateHolder.alpha);
        settings.RateOnAppStore();
        Host.Run(0.6f);
        Assert.Equal(0f, settings.RateHolder.alpha);
        settings.ShowFacebook();
        settings.Share();
        string log = Fresh.Log.ToString();
        Assert.Contains("OpenURL " + Scenes.StoreUrl, log);
        Assert.Contains("OpenURL https://www.facebook.com/", log);
        Assert.Contains("Share sheet: " + Scenes.StoreUrl, log);

        // Escape leaves settings for the start scene. The longer wait covers the slide-out before
        // the load.
        Key(KeyCode.Escape, 1.7f);
        Assert.Equal("StartScene", Fresh.Scene);
    }

    [Fact]
    public void Job05_ResetAndUnlockAllSetTheProgress()
    {
        Fresh.Start();
        Scenes.Load("SettingsScene");
        SettingsMenu settings = Fresh.Find<SettingsMenu>();
        // Progress and a finished flag are set first so that Reset has something to clear.
        Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 12);
        Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + "005", true);

        settings.Reset();
        Game saved = PersistanceControl.Load();
        Assert.Equal(1, saved.GetIntegerForKey(Game.PROGRESS_OVERALL));
        Assert.Equal(1, saved.GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
        Assert.False(saved.GetBoolForKey(Game.LEVEL_FINISHED + "005"));

        // UnlockAll marks levels 001 through 060 as finished and sets progress to 60, but not 061.
        // It leaves the last played level at 1.
        settings.UnlockAll();
        saved = PersistanceControl.Load();
        Assert.True(saved.GetBoolForKey(Game.LEVEL_FINISHED + "001"));
        Assert.True(saved.GetBoolForKey(Game.LEVEL_FINISHED + "060"));
        Assert.False(saved.GetBoolForKey(Game.LEVEL_FINISHED + "061"));
        Assert.Equal(60, saved.GetIntegerForKey(Game.PROGRESS_OVERALL));
        Assert.Equal(1, saved.GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
    }

    [Fact]
    public void Job06_MusicToggleShowsStoresPushesAndStopsOrStartsTheMusic()
    {
        Fresh.Start();
        Scenes.Load("SettingsScene");
        Host.Frame();
        // The third child of the left holder is the music toggle. It starts showing its on image
        // because no music setting is stored yet.
        ToggleButton music = Fresh.Find<SettingsMenu>().HolderLeft.GetChild(2).GetComponent<ToggleButton>();
        Assert.True(music.ImageOn.enabled);

        music.Toggle();
        Assert.True(music.ImageOff.enabled);
        Assert.False(music.ImageOn.enabled);
        // The default of true in this read makes the check fail if nothing was stored, so false
        // proves the setting was saved. The CloudStore check shows the same value was also pushed
        // there.
        Assert.False(PersistanceControl.Load().GetBoolForKey(Game.MUSIC, true));
        Assert.Equal(false, CloudStore.Values[Game.MUSIC]);
        Assert.False(Fresh.Audio[1].isPlaying);
        Assert.False(Fresh.Audio[2].isPlaying);

        music.Toggle();
        Assert.True(Fresh.Audio[1].isPlaying);
        Assert.True(Fresh.Audio[2].isPlaying);
    }

    [Fact]
    public void Job06_SoundsAndMusicFollowTheStoredSettings()
    {
        // The test runs without booting into a scene. It only needs the stored flags and
        // MusicManagerControl.
        Fresh.Start(boot: false);
        Game.Get().SetBoolForKey(Game.SOUND, false);
        Game.Get().SetBoolForKey(Game.MUSIC, false);
        // With sound off, the button sound on source 0 stays silent. Turning sound back on makes
        // the same call play it.
        MusicManagerControl.Get().PlayButton();
        Assert.False(Fresh.Audio[0].isPlaying);
        Assert.False(Fresh.Audio[1].isPlaying);

        Game.Get().SetBoolForKey(Game.SOUND, true);
        MusicManagerControl.Get().PlayButton();
        Assert.True(Fresh.Audio[0].isPlaying);
    }

    [Fact]
    public void Job07_WhatIsFlushedIsThereAtTheNextStart()
    {
        Fresh.Start(boot: false);
        // On a fresh start, progress and the last played level both read as 1 before anything is
        // saved.
        Game first = PersistanceControl.Load();
        Assert.Equal(1, first.GetIntegerForKey(Game.PROGRESS_OVERALL));
        Assert.Equal(1, first.GetIntegerForKey(Game.LAST_PLAYED_LEVEL));

        Game.Get().SetIntegerForKey(Game.PROGRESS_OVERALL, 9);
        Game.Get().SetBoolForKey(Game.SOUND, false);
        // Changes live only in Game.Get until flush writes savegame.gd under persistentDataPath,
        // which Load then reads back.
        Game.Get().flush();

        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savegame.gd")));
        Game next = PersistanceControl.Load();
        Assert.Equal(9, next.GetIntegerForKey(Game.PROGRESS_OVERALL));
        Assert.False(next.GetBoolForKey(Game.SOUND, true));
    }

    [Fact]
    public void Job08_LevelStartPlacesThePlayerAndRecordsTheLevel()
    {
        Fresh.Start();
        Scenes.Load("Level_05");
        Host.Frame();

        // Level_05 puts the container at x 2, z 3. Loading the level also records 5 as the last
        // played level, both on disk and in CloudStore.
        Assert.Equal(new Vector3(2, 0.9f, 3), Container.position);
        Assert.Equal(5, PersistanceControl.Load().GetIntegerForKey(Game.LAST_PLAYED_LEVEL));
        Assert.Equal(5, CloudStore.Values[Game.LAST_PLAYED_LEVEL]);
        Assert.Equal(Time.time, Game.Get().startPlaytimeCurrentLevel);
    }

    [Fact]
    public void Job09_SwipesMoveAndCountStepsAndUndoTakesTheLastMoveBack()
    {
        Fresh.Start();
        // Level 3 is marked finished beforehand, because the step counter is only shown for a
        // level finished before.
        Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + "003", true);
        Scenes.Load("Level_03");
        Host.Frame();
        Text steps = Fresh.Find<StepCounter>().GetComponent<Text>();

        // Each swipe moves along its larger axis. (200, 30) goes one tile in +x and (-20, 150)
        // goes one tile in +z, ending at x 3, z 4. The counter shows moves done over the limit,
        // here "02 / 04".
        Scenes.Swipe(new Vector3(200, 30, 0));
        Scenes.Swipe(new Vector3(-20, 150, 0));
        Assert.Equal(new Vector3(3, 0.9f, 4), Container.position);
        Assert.True(steps.enabled);
        Assert.Equal("02 / 04", steps.text);

        // Undo takes back only the last move, the +z step, so z returns to 3 and the counter drops
        // to "01 / 04".
        MenuControl.instance.PerformeUndo();
        Host.Run(0.4f);
        Assert.Equal(new Vector3(3, 0.9f, 3), Container.position);
        Assert.Equal(1, GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().getMovesDone());
        Assert.Equal("01 / 04", steps.text);
    }

    [Fact]
    public void Job10_InLevelMenuRestartsCapturesAndGoesToLevelSelect()
    {
        Fresh.Start();
        Scenes.Load("Level_04");
        Host.Frame();
        MenuControl menu = MenuControl.instance;

        menu.Capture();
        // Capture writes capture.png into dataPath.
        Assert.True(File.Exists(Application.dataPath + "/capture.png"));

        menu.levelRestart();
        Host.Run(1f);
        Assert.Equal("Level_04", Fresh.Scene);
        // A restart reloads the same scene and sets up a new MenuControl.instance, so any
        // reference held from before the restart is stale.
        Assert.NotSame(menu, MenuControl.instance);

        // Escape inside a level goes to the level select scene rather than the start menu.
        Key(KeyCode.Escape, 1f);
        Assert.Equal("LevelSelectNew", Fresh.Scene);
    }

    [Fact]
    public void Job11_FinishScreenShowsTheResultAnimatesTheStarsAndReloads()
    {
        Fresh.Start();
        Scenes.Load("Level_06");
        Host.Frame();
        // Three swipes to the right are made before the finish screen is shown directly.
        for (int i = 0; i < 3; i++)
        {
            Scenes.Swipe(Right);
        }
        MenuControl menu = MenuControl.instance;
        Transform result = menu.FinishedUI.GetChild(4);
        Animator star1 = menu.stars[0].GetComponent<Animator>();
        Animator star2 = menu.stars[1].GetComponent<Animator>();

        // With 2 stars, star 1 fades in at once and star 2 only after a delay. Star 3 never fades
        // in.
        menu.ShowLevelFinishedUI(2);
        menu.ShowStars(2);
        Assert.Equal("-  6  -", result.GetChild(3).GetComponent<Text>().text);
        Assert.Contains(menu.FinishedUI.GetChild(5).GetComponent<Text>().text, menu.jubelTexte.Select(t => "* " + t + " *"));
        Assert.True(star1.GetBool("FadeIn"));
        Assert.False(star2.GetBool("FadeIn"));

        // By 1.4 seconds star 2 has faded in. Star 1 only starts to fade out after a further 0.2
        // seconds, while star 2 does not.
        Host.Run(1.4f);
        Assert.True(star2.GetBool("FadeIn"));
        Assert.False(menu.stars[2].GetComponent<Animator>().GetBool("FadeIn"));
        Assert.False(star1.GetBool("FadeOut"));
        Host.Run(0.2f);
        Assert.True(star1.GetBool("FadeOut"));
        Assert.False(star2.GetBool("FadeOut"));

        // After one more second the time text reads "03 : 04". Image child 1 is fully opaque and
        // child 2 fully transparent, and the third star holder has faded out.
        Host.Run(1f);
        Assert.Equal("03 : 04", result.GetChild(7).GetComponent<Text>().text);
        Assert.Equal(1f, result.GetChild(1).GetComponent<Image>().color.a);
        Assert.Equal(0f, result.GetChild(2).GetComponent<Image>().color.a);
        Assert.True(menu.starsHolder[2].GetComponent<Animator>().GetBool("FadeOut"));

        // Reloading from the finish screen restarts the same level with a new
        // MenuControl.instance.
        menu.ReloadLevelAfterFinished();
        Host.Run(1.2f);
        Assert.Equal("Level_06", Fresh.Scene);
        Assert.NotSame(menu, MenuControl.instance);
    }

    [Fact]
    public void Job12_EnteringASavepointRecordsLevelPositionAndProgress()
    {
        Fresh.Start();
        Scenes.Load("Level_02");
        SavepointControl savepoint = Fresh.Find<SavepointControl>();

        // The trigger is fired by message with the player's collider, standing in for the physics
        // contact.
        savepoint.gameObject.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>());

        // The savepoint records build index 2, its own position (4, 0, 3) as the start position,
        // and progress 1.
        Assert.Equal(2, SavegameManagerControl.savedLevelBuildIndex());
        Assert.Equal(new Vector3(4, 0, 3), SavegameManagerControl.savedPlayerStartPos());
        Assert.Equal(1, SavegameManagerControl.savedLevelProgress());
    }

    // The active pooled tiles, in the order they were laid.
    static List<Vector3> Tiles() =>
        ObjectPool.SharedInstance.pooledObjects.Where(o => o.activeSelf).Select(o => o.transform.position).ToList();

    [Fact]
    public void Job13_GeneratedLevelIsLaidFromPooledTilesAndItsGoalLoadsTheNext()
    {
        Fresh.Start();
        Scenes.Load("GeneratedLevel");
        Host.Frame();
        // The generated level opens with 2 active tiles.
        Assert.Equal(2, Tiles().Count);

        GameObject goal = Fresh.Find<NextLevelControl>().gameObject;
        // Hitting the goal disables the player's TouchControl at once. The next layout is in place
        // after 2.1 seconds.
        goal.SendMessage("OnCollisionEnter", new Collision { gameObject = Container.gameObject });
        Assert.False(GameObject.FindGameObjectWithTag("Player").GetComponent<TouchControl>().enabled);
        Host.Run(2.1f);

        List<Vector3> path = Tiles();
        // The new path has 3 tiles starting at the origin, and each tile is one step in +x or +z
        // from the one before. The player is placed one unit above the origin, and the goal one
        // unit above the last tile.
        Assert.Equal(3, path.Count);
        Assert.Equal(new Vector3(0, 0, 0), path[0]);
        for (int i = 1; i < path.Count; i++)
        {
            Vector3 step = path[i] - path[i - 1];
            Assert.Contains(step, new[] { new Vector3(1, 0, 0), new Vector3(0, 0, 1) });
        }
        Assert.Equal(new Vector3(0, 1, 0), Container.position);
        Assert.Equal(path[2] + new Vector3(0, 1, 0), Fresh.Find<NextLevelControl>().transform.position);

        // Loading the scene again lays the same tiles in the same order, so the generated path
        // carries over between loads.
        Scenes.Load("GeneratedLevel");
        Host.Frame();
        Assert.Equal(path, Tiles());
    }

    [Fact]
    public void Job14_CameraFollowsItsTargetEasesToAPositionAndJumps()
    {
        Fresh.Start();
        Scenes.Load("Level_01");
        Host.Frame();
        QBSmoothFollow follow = Fresh.Find<QBSmoothFollow>();

        // The camera keeps a fixed offset of -3 in x and -2 in z at height 8. Target (5, 0, 5)
        // gives (2, 8, 3), and easing to (1, 8, 1) ends at (-2, 8, -1).
        follow.SetPosition(new Vector3(5, 0, 5));
        Assert.Equal(new Vector3(2, 8, 3), follow.transform.position);
        follow.MoveTo(new Vector3(1, 8, 1), 0.5f);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(-2, 8, -1), follow.transform.position);

        // After following the player again for 3 seconds, the camera sits at (-1, 8, 1), which is
        // the same offset from the player's x 2, z 3.
        follow.setNewTarget(follow.m_player, 1f);
        follow.setFollowMode(true);
        Host.Run(3f);
        Assert.Equal(new Vector3(-1, 8, 1), follow.transform.position);
    }

    [Fact]
    public void Job15_SecretShareCubeShowsThePanelRecordsTheFindAndShares()
    {
        Fresh.Start();
        Scenes.Load("AboutScene");
        Host.Frame();
        ShareCubeControl cube = Fresh.Find<ShareCubeControl>();

        // Activating the cube shows its emitter and panel and records the find, both in Game and
        // in CloudStore.
        cube.activate();
        Host.Run(0.6f);
        Assert.True(cube.emitter.activeSelf);
        Assert.Equal(1f, cube.Holder.alpha);
        Assert.True(Game.Get().GetBoolForKey(Game.SECRET_SHARE_FOUND));
        Assert.Equal(true, CloudStore.Values[Game.SECRET_SHARE_FOUND]);

        // Sharing logs a share sheet with the message, writes share.png under persistentDataPath,
        // and hides the panel within 1.3 seconds.
        cube.StartShare();
        Assert.Contains("Share sheet: #qbthegame I found the secret share button", Fresh.Log.ToString());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "share.png")));
        Host.Run(1.3f);
        Assert.Equal(0f, cube.Holder.alpha);

        // The cube can be activated again after a share. HideShare then turns off both the emitter
        // and the panel.
        cube.activate();
        Host.Run(0.6f);
        cube.HideShare();
        Host.Run(0.4f);
        Assert.False(cube.emitter.activeSelf);
        Assert.Equal(0f, cube.Holder.alpha);
    }

    [Fact]
    public void Job16_RateCubeDropsOnceTheWallsAreGoneAndTheButtonsAct()
    {
        Fresh.Start();
        Scenes.Load("Level_09");
        Host.Frame();
        // The rating scene is opened from a level, and returning from it later goes back to that
        // level.
        MenuControl.instance.LoadRatingScene();
        Host.Frame();
        Assert.Equal("RateScene", Fresh.Scene);
        RateManager rate = Fresh.Find<RateManager>();

        // While any wall is still active, the cube stays up at a local height of 10. Once all
        // three are gone it drops to (0, 0, 2) and plays the sound on source 0.
        rate.walls[0].SetActive(false);
        rate.walls[1].SetActive(false);
        Host.Run(0.5f);
        Assert.Equal(10f, rate.RateCube.localPosition.y);
        rate.walls[2].SetActive(false);
        Host.Run(2.1f);
        Assert.Equal(new Vector3(0, 0, 2), rate.RateCube.localPosition);
        Assert.True(Fresh.Audio[0].isPlaying);

        RateMenu menu = Fresh.Find<RateMenu>();
        menu.RateOnAppStore();
        Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=YOUR_APP_ID", Fresh.Log.ToString());
        menu.BackToStart();
        Host.Run(1.7f);
        Assert.Equal("Level_09", Fresh.Scene);
    }
}
