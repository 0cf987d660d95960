// The start: does the host's part that the Unity engine plays for the game's scripts. It registers
// the scenes that the code loads by name, built as the scenes hold them, fills what the toolkit's
// data would hold, and plays frame by frame what a player and the animations cause.
using System.Collections.Generic;
using AC;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Console = System.Console;

static class Program
{
    /// <summary>
    /// Each Engine.Frame call advances this many seconds, and Engine.Frame sets Time.deltaTime to
    /// it times Time.timeScale, so Run(0.5f) plays about 15 frames.
    /// </summary>
    const float Step = 1f / 30f;
    /// <summary>
    /// These ids tie together the TrophyID that TrophyList gives each entry and the SingleTrophy
    /// ids that BuildMenu gives the TrophyManager.
    /// </summary>
    const int ShotTrophy = 1001, Platinum = 59215;

    static void Main()
    {
        // This must run before any scene is built, because BuildPlay sets
        // KickStarter.mainCamera.attachedCamera and looks up the Inventory menu's Trashcan
        // element, and both are created here.
        FillToolkitData();
        Engine.RegisterScene("startsplash", BuildMenu);
        Engine.RegisterScene("playScene", BuildPlay);
        Engine.RegisterScene("credits", BuildCredits);
        // LoadSceneAsync only records the name, so nothing is built until the next Engine.Frame.
        // The Run that follows is needed before any Find, because Find throws when no active
        // component of the type exists.
        SceneManager.LoadSceneAsync("startsplash");
        Run(0.5f);
        Console.WriteLine("Trophy " + ShotTrophy + " earned before this start: " + TrophyManager.instance.GetTrophyById(ShotTrophy).earned);
        Console.WriteLine("Language " + Options.GetLanguage() + ": button shows '" + Find<LanguageSwitch>().textfield.text + "', menu text '" + Find<UpdateMyTextLanguage>().GetComponent<Text>().text + "', menu animator PlayingYes " + Find<PlayMusic>().GetComponent<Animator>().GetBool("PlayingYes"));

        Find<LanguageSwitch>().cycleLanguage();
        Find<UpdateChildTextLanguage>().UpdateLanguage();
        // TrophyPanelView.instance is the list whose Awake ran last, which is the one built by the
        // latest scene load.
        Console.WriteLine("Language " + Options.GetLanguage() + ": button shows '" + Find<LanguageSwitch>().textfield.text + "', menu text '" + Find<UpdateMyTextLanguage>().GetComponent<Text>().text + "', trophy list shows '" + TrophyPanelView.instance.transform.Find("Trophy").GetComponent<TrophyPanel>().Headline.text + "'");

        Find<PlayMusic>().ShowCursor();
        Find<MenuOptions>().StartGame();
        Run(0.5f);
        Find<PlayMusic>().SwitchScene();
        Run(0.5f);
        Find<RunActionList>().Run();

        var stick = new InvItem { id = 1, label = "Stick" };
        // GetNumberOfItemsCarried counts localItems, so the later print shows whether
        // RemoveCurrentItem took the stick out of this list.
        KickStarter.runtimeInventory.localItems.Add(stick);
        KickStarter.runtimeInventory.SelectedItem = stick;
        Run(0.5f);
        Console.WriteLine("Holding the stick: trash can shown " + PlayerMenus.GetElementWithName("Inventory", "Trashcan").IsVisible + ", slot scale " + Find<InventorySlotDisplay>().GetComponent<RectTransform>().localScale.x.ToString("0.00"));
        Find<TrashcanInventory>().RemoveCurrentItem();
        Console.WriteLine("Trashed: items carried " + KickStarter.runtimeInventory.GetNumberOfItemsCarried() + ", trash can shown " + PlayerMenus.GetElementWithName("Inventory", "Trashcan").IsVisible);

        var owl = Find<MainScreenTimer>().OwlsAtNight.GetComponent<AudioSource>();
        // RunUntil returns only the seconds waited in this call, capped at 60, so each print is
        // measured from the previous check and not from the scene start.
        Console.WriteLine("Owl warning after " + RunUntil(() => owl.isPlaying, 60f).ToString("0.0") + " more s");
        // Only components on active objects count, so a MatomoConnection held by a prefab asset is
        // not found here.
        Console.WriteLine("Shot after " + RunUntil(() => Object.FindObjectsOfType<MatomoConnection>().Length > 0, 60f).ToString("0.0") + " more s");
        Console.WriteLine("Play scene: camera size " + Find<Camera>().orthographicSize + ", UI inset " + Find<FitUIToAspectRatio>().mainPanel.sizeDelta.x + " wide, water offset " + Find<Water2DScript>().GetComponent<Renderer>().material.mainTextureOffset.x.ToString("0.00"));
        Run(1f);
        // The list is fetched again after each DestroyTrophyPopup, and the loop stops once no
        // active PlayAudio is left. The popup prefab from BuildMenu is never counted, because
        // objects whose root is an asset are skipped.
        for (var popups = Object.FindObjectsOfType<PlayAudio>(); popups.Length > 0; popups = Object.FindObjectsOfType<PlayAudio>())
        {
            Console.WriteLine("Trophy popup shown: '" + popups[0].GetComponent<TrophyPanel>().Headline.text + "'");
            popups[0].DestroyTrophyPopup();
        }
        Console.WriteLine("Trophy " + ShotTrophy + " earned: " + TrophyManager.instance.GetTrophyById(ShotTrophy).earned + ", platinum earned: " + TrophyManager.instance.GetTrophyById(Platinum).earned);

        // Going back to the menu runs BuildMenu again. The load kills every active object not kept
        // by DontDestroyOnLoad, so Find then returns the new menu's components.
        SceneManager.LoadSceneAsync("startsplash");
        Run(0.5f);
        Find<MenuOptions>().StartCredits();
        Run(0.5f);
        Find<PlayMusic>().SwitchToCredits();
        Run(0.5f);
        Find<CreditsEndTrigger>().EndCredits();
        var music = Find<FadeMusic>().GetComponent<AudioSource>();
        // The wait is capped at 10 seconds, so the printed volume shows whether the fade really
        // reached 0.001 or the cap was hit.
        float fade = RunUntil(() => music.volume <= 0.001f, 10f);
        Console.WriteLine("Credits music faded to " + music.volume.ToString("0.00") + " after " + fade.ToString("0.0") + " s");
        Find<CreditsToMenu>().SwitchSceneCredits();
        Run(0.5f);
        Find<QuitGameScript>().EndGame();
        Run(1f);
        // Engine.quitRequested is set by Application.Quit, and RunUntil also stops its frames once
        // it is set.
        Console.WriteLine("Quit: " + Engine.quitRequested);
    }

    /// <summary>
    /// done is checked before each frame, so a condition already true returns 0 without running a
    /// frame. Otherwise frames run until it holds, maxSeconds is reached or a quit is requested,
    /// and the seconds played are returned.
    /// </summary>
    static float RunUntil(System.Func<bool> done, float maxSeconds)
    {
        float seconds = 0f;
        while (!done() && seconds < maxSeconds && !Engine.quitRequested)
        {
            Engine.Frame(Step);
            seconds += Step;
        }
        return seconds;
    }

    /// <summary>
    /// With a condition that is never true, this plays frames for the full duration unless a quit
    /// is requested.
    /// </summary>
    static void Run(float seconds) => RunUntil(() => false, seconds);

    /// <summary>
    /// Returns the first match in creation order among active objects and throws
    /// IndexOutOfRangeException when there is none.
    /// </summary>
    static T Find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];

    /// <summary>
    /// The parent is set before the component is added. Inside a scene build, Awake and OnEnable
    /// wait for the build to end, while outside one they run at once in AddComponent.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static void Line(int id, string text, params string[] translations) =>
        KickStarter.speechManager.lines.Add(new SpeechLine { lineID = id, text = text, translationText = new List<string>(translations) });

    static void FillToolkitData()
    {
        KickStarter.player = new Player();
        // With this 4:3 ratio, LimitMenuToAspect turns a 1920 by 1080 rect into one 1440 wide at x
        // 240, since 1080 × 4/3 = 1440 and (1920 − 1440) / 2 = 240.
        KickStarter.mainCamera = new MainCamera { aspectRatio = 4f / 3f };
        KickStarter.runtimeInventory = new RuntimeInventory();
        KickStarter.dialog = new Dialog();
        KickStarter.stateHandler = new StateHandler();
        KickStarter.speechManager = new SpeechManager();
        KickStarter.runtimeLanguages = new RuntimeLanguages();
        KickStarter.cursorManager = new CursorManager();
        // One GVar is created for each GlobalVariable value. VariableStore would otherwise add a
        // variable with value 0 the first time it is used.
        foreach (int id in System.Enum.GetValues(typeof(GlobalVariable)))
            GlobalVariables.vars.Add(new GVar(id));
        Line(701, "Click to continue", "Klicken zum Fortfahren", "Cliquez pour continuer");
        Line(800, "Shot in the forest", "Im Wald erschossen", "Abattu dans la forêt");
        Line(801, "Stay out after dark.", "Bleib nach Einbruch der Dunkelheit draußen.");
        Line(802, "Platinum", "Platin", "Platine");
        Line(803, "Earn every other trophy.", "Verdiene alle anderen Trophäen.");
        // The Trashcan element starts hidden. BuildPlay links the trash button to it as slot 0, so
        // GetObjectToSelect(0) returns that button.
        PlayerMenus.menus = new List<Menu>
        {
            new Menu { title = "Inventory", elements = { new MenuInventoryBox { title = "InventoryBox" }, new MenuElement { title = "Trashcan", IsVisible = false } } },
            new Menu { title = "Pause" }, new Menu { title = "Options" }, new Menu { title = "Trophies" },
        };
    }

    // A trophy entry as the list and the popup hold it: the children TrophyPanel fills by name.
    static TrophyPanel TrophyEntry(string name, Transform parent)
    {
        var panel = Add<TrophyPanel>(name, parent);
        Add<Text>("Headline", panel.transform);
        Add<Text>("Description", panel.transform);
        Add<Image>("Image", panel.transform);
        Add<Image>("Background", panel.transform);
        return panel;
    }

    static void TrophyList()
    {
        var view = Add<TrophyPanelView>("TrophyList");
        // The tag lets GameObject.FindWithTag find the active list. Each scene load kills the
        // previous scene's list unless it has been kept.
        view.gameObject.tag = "TrophyPanelView";
        TrophyEntry("Trophy", view.transform).TrophyID = ShotTrophy;
        TrophyEntry("Platinum", view.transform).TrophyID = Platinum;
    }

    static void BuildMenu()
    {
        Console.WriteLine("Scene loaded: startsplash");
        // Each scene starts with an empty list of local variables, so values set in an earlier
        // scene are lost.
        LocalVariables.vars = new List<GVar>();
        Add<SteamLanguage>("SteamLanguage");
        var canvas = Add<Animator>("MenuCanvas");
        var menu = canvas.gameObject.AddComponent<MenuOptions>();
        menu.UICanvasAnim = canvas;
        menu.BackgroundMusicFade = Add<Cutscene>("MusicFade");
        menu.blankTex = new Texture { name = "blankTex" };
        canvas.gameObject.AddComponent<PlayMusic>().MenManag = menu;
        var language = Add<LanguageSwitch>("LanguageButton");
        language.textfield = Add<Text>("Label", language.transform);
        var button = Add<UpdateChildTextLanguage>("ContinueButton");
        Add<Text>("Text", button.transform).gameObject.AddComponent<UpdateMyTextLanguage>();
        Add<QuitGameScript>("QuitButton");
        TrophyList();

        // The popup has no parent and is marked as an asset, so it gets no Awake, Start or Update,
        // and Find skips it. Scene loads kill only active objects, so it survives them as a
        // template.
        var popup = TrophyEntry("TrophyPopup", null);
        Engine.Prefab(popup.gameObject);
        var play = popup.gameObject.AddComponent<PlayAudio>();
        play.aud = popup.gameObject.AddComponent<AudioSource>();
        // When Instantiate clones the popup, this reference, like aud, is redirected to the
        // clone's own object and AudioSource.
        play.trophyPop = popup.gameObject;
        var trophies = Add<TrophyManager>("TrophyManager");
        trophies.TrophyAnimation = popup.gameObject;
        trophies.FadeCanvasPrefab = Engine.Prefab(new GameObject("FadeCanvas"));
        trophies.FadeCanvasPrefab.AddComponent<Animator>();
        trophies.trophies = new[]
        {
            new TrophyManager.SingleTrophy { id = ShotTrophy, hidden = true, title_id = 800, desc_id = 801, icon_earned = new Sprite(), icon_unearned = new Sprite() },
            new TrophyManager.SingleTrophy { id = Platinum, title_id = 802, desc_id = 803, icon_earned = new Sprite(), icon_unearned = new Sprite() },
        };
    }

    static void BuildPlay()
    {
        Console.WriteLine("Scene loaded: playScene");
        LocalVariables.vars = new List<GVar>();
        var cam = Add<Camera>("GameCamera");
        // The camera sits at z −10, and the clamp objects set its bounds from −8 to 8 horizontally
        // and from 4 to −4 vertically.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        KickStarter.mainCamera.attachedCamera = cam.gameObject.AddComponent<GameCamera2D>();
        var clamp = cam.gameObject.AddComponent<CameraClamp>();
        clamp.TopLeftMax = new GameObject("TopLeftMax");
        clamp.TopLeftMax.transform.position = new Vector3(-8f, 4f, 0f);
        clamp.BottomRightMax = new GameObject("BottomRightMax");
        clamp.BottomRightMax.transform.position = new Vector3(8f, -4f, 0f);

        var fit = Add<FitUIToAspectRatio>("UICanvas");
        fit.m_canvasScaler = fit.gameObject.AddComponent<CanvasScaler>();
        // MainPanel is created as a root object, not as a child of UICanvas.
        fit.mainPanel = new GameObject("MainPanel").transform;
        Add<InventorySlotDisplay>("Slot0").MyMaterial = new Material();
        var trash = Add<TrashcanInventory>("TrashcanButton");
        trash.PutAwaySound = trash.gameObject.AddComponent<Sound>();
        trash.gameObject.AddComponent<AudioSource>();
        PlayerMenus.GetElementWithName("Inventory", "Trashcan").uiSlots = new List<GameObject> { trash.gameObject };
        TrophyList();

        Add<Renderer>("Water").gameObject.AddComponent<Water2DScript>();
        var eyes = Add<Animator>("Eyes");
        eyes.gameObject.AddComponent<RandomAugen>().Augen = eyes;
        Add<RunActionList>("SkipButton").interaction = Add<Interaction>("Skip");

        var timer = Add<MainScreenTimer>("Timer");
        timer.OwlsAtNight = Add<Sound>("Owls");
        timer.OwlsAtNight.gameObject.AddComponent<AudioSource>();
        timer.GetShot = Add<Cutscene>("GetShot");
        // Interact runs these actions in list order on a coroutine. Each action is run again for
        // as long as its Run returns a wait above 0, so a later action starts only after the
        // earlier ones have finished.
        timer.GetShot.actions = new List<Action>
        {
            new ActionStopPlayer(), new ActionEarnTrophy { timeToPause = ShotTrophy },
            new ActionAnalyticsSendEvent { analyticsID = "shot" }, new ActionUnloadUnusedAssets(),
        };
    }

    static void BuildCredits()
    {
        Console.WriteLine("Scene loaded: credits");
        LocalVariables.vars = new List<GVar>();
        var music = Add<AudioSource>("Music");
        var credits = Add<CreditsManager>("Credits");
        // FadeMusic sits on the same object as the AudioSource whose volume Main watches during
        // the credits fade.
        credits.BackgroundMusic = music.gameObject.AddComponent<FadeMusic>();
        credits.BlackAboveAll = Add<Animator>("BlackAboveAll");
        Add<CreditsEndTrigger>("EndTrigger").CMan = credits;
        Add<CreditsToMenu>("Fade");
    }
}
