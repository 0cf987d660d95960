/*
 * Runs single actions and buttons from the toolkit in a fresh test scene and checks what each
 * leaves behind: one counted run of a linked list, the player halted before and after a pause, a
 * console line from unloading, one analytics connection that outlives a scene load, and how
 * variable presets pick their ID and keep one value per variable.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AC;
using UnityEngine;
using Xunit;

public class ActionTests : TestScene
{
    [Fact]
    public void Button_RunsItsInteraction()
    {
        var button = Add<RunActionList>();
        button.interaction = Listening<Interaction>(out var probe);
        button.Run();
        Assert.Equal(1, probe.runs);
    }

    [Fact]
    public void StopHero_Halts_WaitsDefaultPause_HaltsAgain()
    {
        var list = Add<Cutscene>();
        var stop = new ActionStopPlayer();
        list.actions.AddRange(new Action[] { stop, new Probe() });
        KickStarter.player.pathfinding = true;

        list.Interact();
        Assert.False(KickStarter.player.IsPathfinding());
        KickStarter.player.pathfinding = true;
        // Halfway through the pause the list still waits, so the pathfinding switched back on
        // above survives; after a full pause more, the action halts the player again and the list
        // goes on to the probe.
        Engine.Frame(stop.defaultPauseTime / 2f);
        Assert.True(KickStarter.player.IsPathfinding());
        Engine.Frame(stop.defaultPauseTime);
        Assert.False(KickStarter.player.IsPathfinding());
        Assert.Equal(1, ((Probe)list.actions[1]).runs);
    }

    [Fact]
    public void UnloadAction_UnloadsUnusedAssets()
    {
        // The stub's Resources call only writes to the console, so the console is captured around
        // the run and put back before asserting.
        var output = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(output);
        var list = Add<Cutscene>();
        list.actions.Add(new ActionUnloadUnusedAssets());
        list.Interact();
        System.Console.SetOut(console);
        Assert.Contains("unused assets unloaded", output.ToString());
    }

    [Fact]
    public void AnalyticsAction_UsesOnePersistentConnection()
    {
        // Clears the static instance by reflection, so a connection left over from another test
        // does not count.
        typeof(MatomoConnection).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Engine.RegisterScene("next", () => { });
        var list = Add<Cutscene>();
        list.actions.Add(new ActionAnalyticsSendEvent { analyticsID = "shot" });
        list.Interact();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("next");
        Engine.Frame(0.1f);
        var again = Add<Cutscene>();
        again.actions.Add(new ActionAnalyticsSendEvent());
        again.Interact();

        Assert.Same(MatomoConnection.Instance, Assert.Single(Object.FindObjectsOfType<MatomoConnection>()));
    }

    [Fact]
    public void VarPreset_CopiesGVarsWithUnusedId_UpdatesByIdAndFindsOrAdds()
    {
        var a = new GVar(1) { val = 5f };
        var b = new GVar(2) { textVal = "x" };
        // The ID is the first number not in the used list: with 0, 1 and 2 taken it is 3, and with
        // 1 and 0 taken it is 2.
        var preset = new VarPreset(new List<GVar> { a, b }, new[] { 0, 1, 2 });
        Assert.Equal(3, preset.ID);
        Assert.Equal(2, new VarPreset(new List<GVar>(), new[] { 1, 0 }).ID);
        Assert.Equal(5f, preset.GetPresetValue(1).val);
        Assert.Equal("x", preset.GetPresetValue(2).textVal);

        var c = new GVar(3);
        preset.UpdateCollection(new List<GVar> { c });
        Assert.Equal(3, Assert.Single(preset.presetValues).id);
        Assert.Null(preset.GetPresetValue(1));

        // Looking up by variable adds a value when none exists and gives the same object on a
        // second call; UpdateCollection with a alone then leaves c and a, two values.
        Assert.Same(preset.GetPresetValue(c), preset.GetPresetValue(c));
        preset.GetPresetValue(a);
        preset.UpdateCollection(a);
        Assert.Equal(2, preset.presetValues.Count);
    }
}
