/*
 * Base for the test classes: its constructor runs before each test and puts the stub engine and
 * the toolkit's static singletons back to a known start, with four menus whose inventory holds a
 * hidden Trashcan element. The helpers build named objects, hang a counting probe on an action
 * list, add translated speech lines and step the engine in fixed frames.
 */
using System.Collections.Generic;
using AC;
using UnityEngine;
using Xunit;

// The engine and the toolkit keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Resets the engine's and the toolkit's static state before each test; builds scenes.</summary>
public abstract class TestScene
{
    protected readonly Menu inventory = new Menu
    {
        title = "Inventory",
        elements = { new MenuInventoryBox { title = "InventoryBox" }, new MenuElement { title = "Trashcan", IsVisible = false } },
    };

    /// <summary>
    /// xUnit makes a new instance per test, so this constructor is the per-test reset; DeleteAll
    /// removes the prefs file so no earned trophies carry over.
    /// </summary>
    protected TestScene()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        TrophyManager.instance = null;
        TrophyPanelView.instance = null;
        GlobalVariables.vars = new List<GVar>();
        LocalVariables.vars = new List<GVar>();
        Options.SetLanguage(0);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.width = 1920;
        Screen.height = 1080;
        PlayerMenus.menus = new List<Menu> { inventory, new Menu { title = "Pause" }, new Menu { title = "Options" }, new Menu { title = "Trophies" } };
        KickStarter.player = new Player();
        KickStarter.mainCamera = new MainCamera();
        KickStarter.runtimeInventory = new RuntimeInventory();
        KickStarter.dialog = new Dialog();
        KickStarter.stateHandler = new StateHandler();
        KickStarter.speechManager = new SpeechManager();
        KickStarter.runtimeLanguages = new RuntimeLanguages();
        KickStarter.cursorManager = new CursorManager();
    }

    /// <summary>
    /// Makes a new GameObject on each call, placed under parent when one is given.
    /// </summary>
    protected static T Add<T>(string name = "Object", Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>An action list whose one action counts its runs.</summary>
    protected static T Listening<T>(out Probe probe) where T : ActionList, new()
    {
        var list = Add<T>();
        list.actions.Add(probe = new Probe());
        return list;
    }

    /// <summary>
    /// Translations follow the base text in order; a German game reads the first, as the menu and
    /// trophy tests expect.
    /// </summary>
    protected static void Line(int id, string text, params string[] translations) =>
        KickStarter.speechManager.lines.Add(new SpeechLine { lineID = id, text = text, translationText = new List<string>(translations) });

    /// <summary>
    /// The frame count is rounded because 2.5 / 0.1 in floating point need not be exactly 25;
    /// Run(1.4f) steps 14 frames, for example.
    /// </summary>
    protected static void Run(float seconds, float step = 0.1f)
    {
        for (int i = (int)System.Math.Round(seconds / step); i > 0; i--)
            Engine.Frame(step);
    }

    /// <summary>Runs frames until done, and gives the seconds that took.</summary>
    protected static float RunUntil(System.Func<bool> done, float maxSeconds, float step = 0.1f)
    {
        float seconds = 0f;
        // done is checked before each frame, so a condition that is already true gives 0;
        // otherwise the frames run are counted in steps, so 150 frames give about 15 s, and the
        // loop gives up at maxSeconds.
        for (; !done() && seconds < maxSeconds; seconds += step)
            Engine.Frame(step);
        return seconds;
    }
}

/// <summary>
/// An action that only counts how often a list reached it; tests read runs to see whether and how
/// often a list played.
/// </summary>
public class Probe : Action
{
    public int runs;

    public override float Run()
    {
        runs++;
        return 0f;
    }
}
