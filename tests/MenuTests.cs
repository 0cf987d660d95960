/*
 * Drives the main menu, the credits and the language switch through the stub engine. BuildMenu
 * registers the three scenes the menu can load, each setting loaded to its own name, and wires the
 * menu onto a canvas animator with a music-fade list whose probe counts its runs. The tests then
 * call the menu's buttons and check the animator triggers, menu flags, story variables and which
 * scene got loaded a frame later. Device language comes from LANG, which the stub Java bridge
 * reads.
 */
using System;
using AC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestScene
{
    Probe musicFade;
    string loaded;

    MenuOptions BuildMenu()
    {
        // Each pass gets its own scene variable, so each registered loader records its own name.
        foreach (var scene in new[] { "playScene", "credits", "startsplash" })
            Engine.RegisterScene(scene, () => loaded = scene);
        MenuOptions menu = null;
        Engine.Build(() =>
        {
            Add<SteamLanguage>();
            var canvas = Add<Animator>("Canvas");
            menu = canvas.gameObject.AddComponent<MenuOptions>();
            menu.UICanvasAnim = canvas;
            menu.BackgroundMusicFade = Listening<Cutscene>(out musicFade);
            menu.blankTex = new Texture();
            canvas.gameObject.AddComponent<PlayMusic>().MenManag = menu;
        });
        return menu;
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, true)]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    public void MainMenuOpens_WithDeviceLanguage_AndBlankCursorOnTouchDevices(RuntimePlatform platform, bool blank)
    {
        // The stub bridge cuts LANG at '_' and '.', so this gives "de", which the assert below
        // expects as game language 1.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        Application.platform = platform;
        // Starting at zero is what makes the check that the menu sets time scale back to 1
        // meaningful.
        Time.timeScale = 0f;
        KickStarter.cursorManager.cursorIcons.Add(new CursorIcon());
        var menu = BuildMenu();
        Engine.Frame(0.1f);

        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Options.GetLanguage());
        Assert.True(menu.GetComponent<Animator>().GetBool("PlayingYes"));
        var cursors = KickStarter.cursorManager;
        // All five cursor textures must be the blank texture on Android and keep their own texture
        // otherwise.
        foreach (var icon in new[] { cursors.waitIcon, cursors.pointerIcon, cursors.walkIcon, cursors.mouseOverIcon, cursors.cursorIcons[0] })
            Assert.Equal(blank, icon.texture == menu.blankTex);
    }

    [Theory]
    [InlineData("pt_BR.UTF-8", 6)]
    [InlineData("ja_JP.UTF-8", 0)]
    public void DeviceLanguage_MapsToGameLanguage(string locale, int expected)
    {
        Environment.SetEnvironmentVariable("LANG", locale);
        Assert.Equal(expected, Add<SteamLanguage>().GetSteamLanguageCode());
    }

    [Fact]
    public void NewGame_BlocksMenu_ResetsStory_ThenLoadsPlayScene()
    {
        var menu = BuildMenu();
        // Every global is set to 1 and the pause timer to 12.5 first, so the zeroes asserted after
        // StartGame prove a reset.
        foreach (int id in Enum.GetValues(typeof(GlobalVariable)))
            GlobalVariables.SetFloatValue(id, 1f);
        GlobalVariables.SetFloatValue((int)GlobalVariable.MainPauseTimer, 12.5f);

        menu.StartGame();

        Assert.True(LocalVariables.GetBooleanValue((int)LocalVariable.IsMenuBlocked));
        Assert.All(new[] { "Pause", "Options", "Trophies" }, m => Assert.False(PlayerMenus.GetMenuWithName(m).isOn));
        Assert.Contains("StartFadeout", menu.UICanvasAnim.triggers);
        Assert.Equal(1, musicFade.runs);
        // After a new game only ForestGameplay stays at 1 and MurderReason holds the text
        // sceneDeath; every other global reads 0.
        foreach (GlobalVariable v in Enum.GetValues(typeof(GlobalVariable)))
            if (v != GlobalVariable.MurderReason)
                Assert.Equal(v == GlobalVariable.ForestGameplay ? 1f : 0f, GlobalVariables.GetFloatValue((int)v));
        Assert.Equal("sceneDeath", GlobalVariables.GetStringValue((int)GlobalVariable.MurderReason));

        // The scene only changes once PlayMusic switches it and a frame passes.
        menu.GetComponent<PlayMusic>().SwitchScene();
        Engine.Frame(0.1f);
        Assert.Equal("playScene", loaded);
    }

    [Fact]
    public void Credits_TurnMenusOff_FadeMusic_ThenLoadCredits()
    {
        var menu = BuildMenu();
        menu.StartCredits();

        Assert.All(new[] { "Pause", "Options", "Trophies" }, m => Assert.False(PlayerMenus.GetMenuWithName(m).isOn));
        Assert.Contains("StartCredits", menu.UICanvasAnim.triggers);
        Assert.Equal(1, musicFade.runs);
        menu.GetComponent<PlayMusic>().SwitchToCredits();
        Engine.Frame(0.1f);
        Assert.Equal("credits", loaded);
    }

    [Fact]
    public void BlockedMenu_RefusesNewGameAndCredits()
    {
        var menu = BuildMenu();
        // A blocked menu must leave everything as it was: no triggers, no music fade, the Pause
        // menu still on and HasMetCaro still true.
        LocalVariables.SetBooleanValue((int)LocalVariable.IsMenuBlocked, true);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasMetCaro, true);

        menu.StartGame();
        menu.StartCredits();

        Assert.Empty(menu.UICanvasAnim.triggers);
        Assert.Equal(0, musicFade.runs);
        Assert.True(PlayerMenus.GetMenuWithName("Pause").isOn);
        Assert.True(GlobalVariables.GetBooleanValue((int)GlobalVariable.HasMetCaro));
    }

    [Fact]
    public void Quit_FromMenuAndQuitButton()
    {
        BuildMenu().QuitGame();
        Assert.True(Engine.quitRequested);
        // Reset clears the quit flag, so the second assert shows the quit button working on its
        // own.
        Engine.Reset();
        Add<QuitGameScript>().EndGame();
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void Cursor_ShownAndUnlocked()
    {
        Cursor.visible = false;
        Screen.lockCursor = true;
        BuildMenu().GetComponent<PlayMusic>().ShowCursor();
        Assert.True(Cursor.visible);
        Assert.False(Screen.lockCursor);

        Cursor.visible = false;
        // Adding the credits manager alone, with no frame run, already shows the cursor.
        Add<CreditsManager>();
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void CreditsEnd_FadesMusicOverFiveSeconds_ThenBackToMenu()
    {
        Engine.RegisterScene("startsplash", () => loaded = "startsplash");
        // Zero again, so the first frame proves the credits scene restores time scale.
        Time.timeScale = 0f;
        CreditsManager credits = null;
        CreditsEndTrigger end = null;
        Engine.Build(() =>
        {
            var music = Add<AudioSource>("Music");
            credits = Add<CreditsManager>();
            credits.BackgroundMusic = music.gameObject.AddComponent<FadeMusic>();
            credits.BlackAboveAll = Add<Animator>();
            end = Add<CreditsEndTrigger>();
            end.CMan = credits;
        });
        Engine.Frame(0.1f);
        Assert.Equal(1f, Time.timeScale);
        var volume = credits.BackgroundMusic.GetComponent<AudioSource>();

        end.EndCredits();
        // 2.5 s gives 25 frames of 0.1 s; half volume there means a straight fade from 1 over five
        // seconds, and 5.5 s in the volume is below 0.01.
        Run(2.5f);
        Assert.Equal(0.5f, volume.volume, 2);
        Run(3f);
        Assert.True(volume.volume < 0.01f);
        Assert.Contains("StartFadeout", credits.BlackAboveAll.triggers);

        Add<CreditsToMenu>().SwitchSceneCredits();
        Engine.Frame(0.1f);
        Assert.Equal("startsplash", loaded);
    }

    [Fact]
    public void LanguageButton_CyclesAndWraps_RefreshesTrophiesAndTexts()
    {
        Line(701, "Continue", "Weiter");
        Line(10, "Title", "Titel");
        // Starting at 6 makes the first cycle wrap to 0, English, and the second reach 1, German.
        Options.SetLanguage(6);
        LanguageSwitch button = null;
        UpdateChildTextLanguage texts = null;
        TrophyPanel entry = null;
        Engine.Build(() =>
        {
            var manager = Add<TrophyManager>();
            manager.FadeCanvasPrefab = Engine.Prefab(new GameObject());
            manager.trophies = new[] { new TrophyManager.SingleTrophy { id = 1, title_id = 10 } };
            var view = Add<TrophyPanelView>();
            view.gameObject.tag = "TrophyPanelView";
            entry = Add<TrophyPanel>("Entry", view.transform);
            entry.TrophyID = 1;
            button = Add<LanguageSwitch>();
            button.textfield = Add<Text>();
            texts = Add<UpdateChildTextLanguage>();
            Add<Text>("Text", texts.transform).gameObject.AddComponent<UpdateMyTextLanguage>();
        });
        Engine.Frame(0.1f);
        Assert.Equal("braz. port.", button.textfield.text);

        button.cycleLanguage();
        Assert.Equal(0, Options.GetLanguage());
        Assert.Equal("english", button.textfield.text);

        button.cycleLanguage();
        // The child texts are refreshed here by hand, while the trophy entry headline is checked
        // with no call of its own.
        texts.UpdateLanguage();
        Assert.Equal(1, Options.GetLanguage());
        Assert.Equal("german", button.textfield.text);
        Assert.Equal("Titel", entry.HeadlineTxt);
        Assert.Equal("Weiter", texts.transform.Find("Text").GetComponent<Text>().text);
    }
}
