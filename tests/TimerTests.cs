/*
 * Times the forest round, the trash can and the trunk scene by stepping the stub engine in
 * tenth-second frames and watching probes on the lists each timer fires. Forest and Trunk set the
 * story flags first and then build the timer with its sounds and lists, so the flags are in place
 * when it starts. Times are asserted as ranges because RunUntil counts in whole frames.
 */
using AC;
using UnityEngine;
using Xunit;

public class TimerTests : TestScene
{
    MainScreenTimer timer;
    Probe shot;
    AudioSource owl;
    TrashcanInventory trash;
    readonly InvItem stick = new InvItem { id = 1, label = "Stick" };
    readonly InvItem rope = new InvItem { id = 2, label = "Rope" };

    /// <summary>
    /// The Trashcan element of the inventory menu set up in TestScene.
    /// </summary>
    MenuElement Trashcan => PlayerMenus.GetElementWithName("Inventory", "Trashcan");

    void Forest()
    {
        GlobalVariables.SetBooleanValue((int)GlobalVariable.ForestGameplay, true);
        Engine.Build(() =>
        {
            trash = Add<TrashcanInventory>();
            trash.PutAwaySound = trash.gameObject.AddComponent<Sound>();
            trash.gameObject.AddComponent<AudioSource>();
            Trashcan.uiSlots.Add(trash.gameObject);
            timer = Add<MainScreenTimer>();
            timer.OwlsAtNight = Add<Sound>();
            owl = timer.OwlsAtNight.gameObject.AddComponent<AudioSource>();
            timer.GetShot = Listening<Cutscene>(out shot);
        });
    }

    [Fact]
    public void ForestRound_OwlWarns15sBefore_ShotAt30s()
    {
        Forest();
        // Each RunUntil counts from its own start, so the owl at 15 s and the shot 15 s later put
        // the shot at 30 s.
        Assert.InRange(RunUntil(() => owl.isPlaying, 100f), 14.9f, 15.3f);
        Assert.InRange(RunUntil(() => shot.runs > 0, 100f), 14.9f, 15.3f);
        // Ten more seconds bring no second shot.
        Run(10f);
        Assert.Equal(1, shot.runs);
    }

    [Theory]
    [InlineData(true, 0, false, 120f)]
    [InlineData(true, 4, false, 60f)]
    [InlineData(false, 0, true, float.PositiveInfinity)]
    public void RoundLength_DependsOnRound_ItemsCarried_AndCamperInRoundOne(bool firstRoundDone, int items, bool inCamper, float expected)
    {
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasDoneFirstRound, firstRoundDone);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.PlayerIsInCamper, inCamper);
        for (int i = 0; i < items; i++)
            KickStarter.runtimeInventory.localItems.Add(new InvItem { id = i });
        Forest();
        float seconds = RunUntil(() => shot.runs > 0, 150f);
        if (float.IsInfinity(expected))
            Assert.Equal(0, shot.runs);
        else
            Assert.InRange(seconds, expected - 0.2f, expected + 0.3f);
    }

    [Fact]
    public void Shot_WaitsForGracePeriodAfterDialogue_AndForPlayerToStand()
    {
        Forest();
        // 29 s in, dialogue and then dialogue audio hold the shot for ten seconds; 2.5 s after
        // that still fires nothing, though the 30 s are long past.
        Run(29f);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsInDialogue, true);
        Run(5f);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsInDialogue, false);
        KickStarter.dialog.audioPlaying = true;
        Run(5f);
        KickStarter.dialog.audioPlaying = false;
        Run(2.5f);
        Assert.Equal(0, shot.runs);

        // Walking blocks the shot too; it fires on the first frame after the player stops.
        KickStarter.player.pathfinding = true;
        Run(3f);
        Assert.Equal(0, shot.runs);
        KickStarter.player.pathfinding = false;
        Engine.Frame(0.1f);
        Assert.Equal(1, shot.runs);
    }

    [Fact]
    public void TrashCan_ShowsWhileItemHeld_ClickRemovesIt()
    {
        Forest();
        KickStarter.runtimeInventory.localItems.Add(stick);
        KickStarter.runtimeInventory.SelectedItem = stick;
        Engine.Frame(0.1f);
        Assert.True(Trashcan.IsVisible);
        Assert.Contains(Trashcan, inventory.visibleElements);

        // Removing the held item empties the inventory, clears the selection, hides the element
        // from the menu and plays the put-away sound.
        trash.RemoveCurrentItem();

        Assert.Empty(KickStarter.runtimeInventory.localItems);
        Assert.Null(KickStarter.runtimeInventory.SelectedItem);
        Assert.False(Trashcan.IsVisible);
        Assert.DoesNotContain(Trashcan, inventory.visibleElements);
        Assert.True(trash.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TrashCan_HidesAfter15FramesWithoutItem_AndKeepsTheItemItCaptured()
    {
        Forest();
        KickStarter.runtimeInventory.localItems.AddRange(new[] { stick, rope });
        KickStarter.runtimeInventory.SelectedItem = stick;
        Engine.Frame(0.1f);
        KickStarter.runtimeInventory.SelectedItem = null;
        Engine.Frame(0.1f);
        Assert.False(Trashcan.IsVisible);

        // Switching from stick to rope keeps stick as the captured item.
        KickStarter.runtimeInventory.SelectedItem = stick;
        Engine.Frame(0.1f);
        KickStarter.runtimeInventory.SelectedItem = rope;
        Engine.Frame(0.1f);
        Assert.Same(stick, trash.lastItem);

        KickStarter.runtimeInventory.SelectedItem = null;
        // 14 frames without an item still show the can; the 15th hides it.
        Run(1.4f);
        Assert.True(Trashcan.IsVisible);
        Engine.Frame(0.1f);
        Assert.False(Trashcan.IsVisible);
    }

    TrunkTimer trunk;
    Probe scared, cry, timeUp, kill;

    /// <summary>
    /// Sets the round flag and the trunk flag before building, then hangs a probe on each list the
    /// timer can run.
    /// </summary>
    void Trunk(bool laterRound)
    {
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasDoneFirstRound, laterRound);
        LocalVariables.SetBooleanValue((int)LocalVariable.CaroIsInTrunkWIthPlayer, true);
        Engine.Build(() =>
        {
            trunk = Add<TrunkTimer>();
            trunk.CarolineScared = Listening<ActionList>(out scared);
            trunk.CarolineCry = Listening<ActionList>(out cry);
            trunk.TrunkTimeUp = Listening<ActionList>(out timeUp);
            trunk.killCutscenes = Listening<Cutscene>(out kill);
        });
    }

    [Fact]
    public void Trunk_TimeUpAt22s_TrashCanHidden()
    {
        Trunk(false);
        Trashcan.IsVisible = true;
        // In the first round time runs out near 22 s and the can is hidden, Caroline is never
        // scared, and in 50 s more the time-up list still has run only once.
        Assert.InRange(RunUntil(() => timeUp.runs > 0, 100f), 21.9f, 22.3f);
        Assert.False(Trashcan.IsVisible);
        Assert.Equal(0, scared.runs);
        Run(50f);
        Assert.Equal(1, timeUp.runs);
    }

    [Fact]
    public void Trunk_LaterRound_CarolineScaredAfter23s_NoCryBefore46s_TimeUpAt60s()
    {
        Trunk(true);
        // In a later round Caroline is scared at 23 s and does not cry in the next 22 s; after
        // ResetTimer the scare comes again 23 s later, and time is up 37 s after that, 60 s from
        // the reset.
        Assert.InRange(RunUntil(() => scared.runs > 0, 100f), 22.9f, 23.3f);
        Run(22f);
        Assert.Equal(0, cry.runs);

        trunk.ResetTimer();
        Assert.InRange(RunUntil(() => scared.runs > 1, 100f), 22.9f, 23.3f);
        Assert.InRange(RunUntil(() => timeUp.runs > 0, 100f), 36.8f, 37.2f);
    }

    [Fact]
    public void TrunkEnd_KillsCutscenes_AndNothingFiresAfter()
    {
        Trunk(true);
        // Ending the trunk runs the kill list once, and no timed list fires in the 70 s after.
        trunk.TrunkHasEnded();
        Assert.Equal(1, kill.runs);
        Run(70f);
        Assert.Equal(0, timeUp.runs + scared.runs + cry.runs);
    }
}
