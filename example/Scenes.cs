// The host's part of the game: the build list and, for each scene that loads, its objects built
// in code as the scene holds them, with blank art. Engine scenes are not written.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Stands in for the build's scenes: Boot fills Host.scenes in build order and hooks Build to
/// SceneManager.sceneLoaded. After that, every load, whether started here or by the game's own
/// scripts, gets its objects from one of the builders below.
/// </summary>
public static class Scenes
{
    public const string StoreUrl = "http://play.google.com/store/apps/details?id=com.example.QBpaid";

    /// <summary>Sets the build list and loads scene 0, as the engine does when the game starts.</summary>
    public static void Boot()
    {
        List<string> names = new List<string> { "SplashScene" };
        // Indexes 1 to 60 are Level_01 to Level_60 (i = 7 gives Level_07), and 61 to 70 are the
        // final levels, which is why Build treats every index up to 70 as a level.
        for (int i = 1; i <= 60; i++)
        {
            names.Add("Level_" + i.ToString("00"));
        }
        for (int i = 1; i <= 10; i++)
        {
            names.Add("Level_Final_" + i.ToString("00"));
        }
        // The menus take indexes 71 (StartScene) to 77 (GeneratedLevel); a load by name looks its
        // index up in this array.
        names.AddRange(new[] { "StartScene", "LevelSelectNew", "SocialMediaScene", "SettingsScene", "RateScene", "AboutScene", "GeneratedLevel" });
        Host.scenes = names.ToArray();

        // Hooked before the first load so the splash is built too; a second Boot would hook Build
        // again and build every scene twice.
        SceneManager.sceneLoaded += Build;
        Load("SplashScene");
    }

    /// <summary>Loads a scene as the game would and steps the frame that switches to it.</summary>
    public static void Load(string name)
    {
        SceneManager.LoadScene(name);
        // LoadScene only marks the scene as pending. At the end of this frame the old objects are
        // dropped and Build makes the new ones, whose Start runs on the next frame.
        Host.Frame();
    }

    public static void Tap(Vector3 position)
    {
        // Press and release fall on separate frames at one point, so scripts see
        // GetMouseButtonDown, then GetMouseButtonUp with no drag, below TouchControl's 50-unit
        // swipe minimum.
        Host.Mouse(true, position);
        Host.Frame();
        Host.Mouse(false, position);
        Host.Frame();
    }

    public static void Swipe(Vector3 delta)
    {
        Vector3 start = new Vector3(400, 600, 0);
        Host.Mouse(true, start);
        Host.Frame();
        // The release lands at start plus delta, so TouchControl reads the delta as the swipe:
        // (200, 0, 0) gives one tile along +x and (0, 200, 0) one along +z.
        Host.Mouse(false, start + delta);
        Host.Frame();
        // Half a second covers TouchControl's 0.25 s move, during which it ignores releases, so
        // the next swipe is not lost.
        Host.Run(0.5f);
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Scene " + scene.buildIndex + ": " + scene.name);
        if (scene.buildIndex == 0)
        {
            Splash();
        }
        else if (scene.buildIndex <= 70)
        {
            Level(scene.buildIndex);
        }
        else if (scene.name == "StartScene")
        {
            StartMenu();
        }
        else if (scene.name == "SettingsScene")
        {
            Settings();
        }
        else if (scene.name == "RateScene")
        {
            Rate();
        }
        else if (scene.name == "AboutScene")
        {
            About();
        }
        else if (scene.name == "GeneratedLevel")
        {
            Generated();
        }
        else
        {
            // LevelSelectNew and SocialMediaScene end here and get only a camera.
            MainCamera();
        }
    }

    static void Splash()
    {
        // MusicManagerControl's Awake marks this object DontDestroyOnLoad, so it outlives the
        // splash and is the sound player that later scenes reach through MusicManagerControl.Get.
        new GameObject("MusicManager", typeof(MusicManagerControl));

        // The Animator is listed first, so it is already attached when SplashScreenControl's Awake
        // runs.
        SplashScreenControl splash = new GameObject("Splash", typeof(Animator), typeof(SplashScreenControl)).GetComponent<SplashScreenControl>();
        splash.cg = UI<CanvasGroup>("Overlay", null);
        splash.cg.alpha = 0;
        splash.FadeOutObjects = new[] { UI<Animator>("Logo", null, typeof(Image)).gameObject };
    }

    static void StartMenu()
    {
        MainCamera();
        // This player has only an Animator and stays Untagged, so FindGameObjectWithTag("Player")
        // finds nothing in the start menu.
        GameObject player = new GameObject("Player", typeof(Animator));
        player.transform.parent = new GameObject("PlayerContainer").transform;
        Transform canvas = Rect("Canvas", null);

        MainMenu menu = new GameObject("MainMenu", typeof(MainMenu)).GetComponent<MainMenu>();
        menu.player = player;
        menu.Holder = UI<CanvasGroup>("Holder", canvas);
        menu.StartButtonText = UI<Text>("StartText", menu.Holder.transform);
        menu.LastLevelText = UI<Text>("LastLevelText", menu.Holder.transform);
        menu.titleTransform = Rect("Title", canvas, typeof(Image));
        menu.LevelSelectButton = UI<Button>("LevelSelectButton", menu.Holder.transform, typeof(Image));
        menu.AboutButton = UI<Button>("SettingsButton", menu.Holder.transform, typeof(Image));
        menu.SocialMediaButton = UI<Button>("SocialMediaButton", menu.Holder.transform, typeof(Image));
        menu.AndroidHolder = Hidden("ExitPanel", canvas);
    }

    static void Settings()
    {
        MainCamera();
        Transform canvas = Rect("Canvas", null);

        SettingsMenu settings = new GameObject("SettingsMenu", typeof(NativeShare), typeof(SettingsMenu)).GetComponent<SettingsMenu>();
        settings.GetComponent<NativeShare>().link = StoreUrl;
        settings.BackButton = UI<Button>("BackButton", canvas, typeof(Image));
        UI<Image>("BackIcon", settings.BackButton.transform).color = new Color(0.2f, 0.6f, 0.9f);
        settings.TitleImage = UI<Image>("Title", canvas);
        settings.TitleImage.color = new Color(0.9f, 0.4f, 0.3f);
        settings.HolderLeft = Rect("HolderLeft", canvas);
        settings.HolderRight = Rect("HolderRight", canvas);
        settings.VolumeButton = UI<Button>("VolumeButton", settings.HolderLeft, typeof(Image));
        Toggle("SoundToggle", settings.HolderLeft, ToggleButton.SettingType.SOUND);
        Toggle("MusicToggle", settings.HolderLeft, ToggleButton.SettingType.MUSIC);
        settings.RateHolder = Hidden("RateHolder", canvas);
        settings.ShareHolder = Hidden("ShareHolder", canvas);
    }

    static void Toggle(string name, Transform parent, ToggleButton.SettingType type)
    {
        // The Button is attached before ToggleButton, and type and the On and Off images are set
        // only after both have run Awake, so Awake still sees them unset.
        ToggleButton toggle = UI<ToggleButton>(name, parent, typeof(Button));
        toggle.type = type;
        toggle.ImageOn = UI<Image>("On", toggle.transform);
        toggle.ImageOff = UI<Image>("Off", toggle.transform);
    }

    static void Level(int index)
    {
        QBSmoothFollow follow = MainCamera().gameObject.AddComponent<QBSmoothFollow>();
        follow.m_player = Player();

        new GameObject("StartPoint", typeof(MeshRenderer), typeof(StartPointControl)).transform.position = new Vector3(2, 0, 3);
        SavepointControl savepoint = new GameObject("Savepoint", typeof(MeshRenderer), typeof(SavepointControl)).GetComponent<SavepointControl>();
        savepoint.transform.position = new Vector3(4, 0, 3);
        savepoint.m_myProgressValue = 1;

        // The initializer sets the tag after the constructor has attached the script, so its Awake
        // runs while the object is still Untagged; Start and later see StarCondition.
        StarConditionControl starCondition = new GameObject("StarCondition", typeof(StarConditionControl)) { tag = "StarCondition" }.GetComponent<StarConditionControl>();
        starCondition.star3 = 4;
        starCondition.star2 = 6;

        Transform canvas = Rect("Canvas", null);
        MenuControl menu = new GameObject("MenuControl", typeof(MenuControl)).GetComponent<MenuControl>();
        menu.jubelTexte = new[] { "GREAT", "WELL DONE", "AWESOME" };
        menu.levelSelectIngame = UI<Button>("LevelSelectButton", canvas, typeof(Image)).gameObject;
        menu.ReloadBtn = UI<Button>("ReloadButton", canvas, typeof(Image));
        menu.LevelNumberLabel = UI<Text>("LevelNumber", canvas);
        menu.LevelNumberLabel.text = index.ToString("00");

        StepCounter stepCounter = UI<StepCounter>("StepCounter", canvas, typeof(Text));
        stepCounter.Star1 = UI<Image>("Star1", stepCounter.transform);
        stepCounter.Star2 = UI<Image>("Star2", stepCounter.transform);
        stepCounter.Star3 = UI<Image>("Star3", stepCounter.transform);
        menu.StepCounter = stepCounter.gameObject;

        // The finish screen: its children are found by index.
        menu.FinishedUI = Rect("FinishedUI", canvas, typeof(CanvasGroup));
        menu.FinishedUI.GetComponent<CanvasGroup>().alpha = 0;
        // Children are indexed in creation order: Background 0, LevelSelectButton 1, NextButton 2,
        // ReloadButton 3, Result 4, Cheer 5. Program reads Result at 4 and the cheer Text at 5, so
        // a new child belongs after Cheer.
        UI<Image>("Background", menu.FinishedUI);
        UI<Button>("LevelSelectButton", menu.FinishedUI, typeof(Image));
        UI<Button>("NextButton", menu.FinishedUI, typeof(Image));
        UI<Button>("ReloadButton", menu.FinishedUI, typeof(Image));
        RectTransform result = Rect("Result", menu.FinishedUI);
        UI<Text>("Cheer", menu.FinishedUI);
        menu.starsHolder = new GameObject[3];
        menu.stars = new GameObject[3];
        // Result's children in order: Light1 to Light3 at 0 to 2, LevelText at 3, StarHolder1 to
        // StarHolder3 at 4 to 6, and StepsText at 7; Program reads 3 and 7.
        for (int i = 0; i < 3; i++)
        {
            UI<Image>("Light" + (i + 1), result);
        }
        UI<Text>("LevelText", result);
        for (int i = 0; i < 3; i++)
        {
            // starsHolder[i] and stars[i] pair holder i with the Star inside it, for i from 0 to
            // 2.
            menu.starsHolder[i] = UI<Image>("StarHolder" + (i + 1), result, typeof(Animator)).gameObject;
            // StarAnimationControl's fade sets a bool on the Animator of its own object, so the
            // Animator has to stay in this list.
            menu.stars[i] = UI<StarAnimationControl>("Star", menu.starsHolder[i].transform, typeof(Image), typeof(Animator)).gameObject;
        }
        UI<Text>("StepsText", result);
    }

    static void Generated()
    {
        MainCamera();
        Player();

        GameObject tile = new GameObject("Tile", typeof(MeshRenderer)) { tag = "Tile" };
        // Kept inactive, so FindGameObjectWithTag("Tile") never returns this template;
        // LevelGeneratorControl activates each tile it places.
        tile.SetActive(false);

        GameObject generator = new GameObject("LevelGenerator", typeof(ObjectPool), typeof(LevelGeneratorControl)) { tag = "LevelGenerator" };
        // A generated level with index n lays n + 1 tiles, the start and one per step, so index 1
        // uses 2 of these 100.
        generator.GetComponent<ObjectPool>().itemsToPool = new List<ObjectPoolItem> { new ObjectPoolItem { amountToPool = 100, objectToPool = tile } };
        generator.GetComponent<LevelGeneratorControl>().goal = new GameObject("Goal", typeof(NextLevelControl)).transform;
    }

    static void Rate()
    {
        MainCamera();

        RateManager rate = new GameObject("RateManager", typeof(RateManager)).GetComponent<RateManager>();
        rate.walls = new[] { new GameObject("Wall1"), new GameObject("Wall2"), new GameObject("Wall3") };
        rate.RateCube = new GameObject("RateCube").transform;
        rate.RateCube.localPosition = new Vector3(0, 10, 2);

        RateMenu menu = new GameObject("RateMenu", typeof(RateMenu)).GetComponent<RateMenu>();
        menu.TitleImage = UI<Image>("Title", null);
        menu.Holder = UI<CanvasGroup>("Holder", null);
    }

    static void About()
    {
        MainCamera();

        ShareCubeControl shareCube = new GameObject("ShareCube", typeof(NativeShare), typeof(ShareCubeControl)).GetComponent<ShareCubeControl>();
        shareCube.GetComponent<NativeShare>().link = StoreUrl;
        shareCube.emitter = new GameObject("Emitter");
        shareCube.Holder = Hidden("SharePanel", Rect("Canvas", null));
    }

    static Camera MainCamera()
    {
        Camera camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraControl)) { tag = "MainCamera" }.GetComponent<Camera>();
        // CameraControl's Start eases the background from CameraControl.colorOrigin to this colour
        // over one second, so this is the colour each scene settles on.
        camera.backgroundColor = new Color(0.35f, 0.75f, 0.85f);
        camera.transform.position = new Vector3(-3, 8, -2);
        return camera;
    }

    // The player container (tag PlayerContainer) and the player inside it (tag Player).
    static GameObject Player()
    {
        GameObject container = new GameObject("PlayerContainer", typeof(Rigidbody)) { tag = "PlayerContainer" };
        // TouchControl comes last, so its Awake runs before the tag and the parent below are set.
        GameObject player = new GameObject("Player", typeof(Animator), typeof(Collider), typeof(TouchControl)) { tag = "Player" };
        // TouchControl and UndoMove move transform.parent, so the player has to sit under this
        // container. Parenting keeps localPosition, so the player stays at the container's origin.
        player.transform.parent = container.transform;
        return player;
    }

    static RectTransform Rect(string name, Transform parent, params System.Type[] types)
    {
        // RectTransform goes first so the GameObject constructor makes it the transform in place
        // of a plain Transform, which the cast below relies on.
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        go.transform.parent = parent;
        return (RectTransform)go.transform;
    }

    static T UI<T>(string name, Transform parent, params System.Type[] types) where T : Component
    {
        // T is appended last, so the extra types are attached, and run Awake, before T:
        // UI<Button>("BackButton", canvas, typeof(Image)) gives RectTransform, Image, Button.
        return Rect(name, parent, types.Append(typeof(T)).ToArray()).GetComponent<T>();
    }

    // A panel that is hidden until it is shown.
    static CanvasGroup Hidden(string name, Transform parent)
    {
        CanvasGroup panel = UI<CanvasGroup>(name, parent);
        panel.alpha = 0;
        // With interactable and blocksRaycasts off, the hidden panel also takes no taps.
        panel.interactable = false;
        panel.blocksRaycasts = false;
        return panel;
    }
}
