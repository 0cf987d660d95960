/*
 * Checks how trophies are awarded: saving to PlayerPrefs, the popup copied from the
 * TrophyAnimation prefab, queuing while a popup is open, platinum after the rest, the list entries
 * and the earn action. Build adds the speech lines for titles and descriptions, builds the list
 * view, popup and manager through Scene, then runs a frame. Popups finds open popups by their
 * PlayAudio component, and closing one through PlayAudio is what moves the queue on.
 */
using System.Collections.Generic;
using System.Linq;
using AC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrophyTests : TestScene
{
    /// <summary>
    /// Id of the trophy the tests expect to be awarded once all the others are earned.
    /// </summary>
    const int Platinum = 59215;
    TrophyManager manager;
    /// <summary>
    /// List entries keyed by trophy id, filled by Scene.
    /// </summary>
    readonly Dictionary<int, TrophyPanel> list = new Dictionary<int, TrophyPanel>();

    /// <summary>
    /// Line ids follow from the id: trophy 1 has title 10 and description 11, trophy 2 has 20 and
    /// 21, matching the lines Build adds.
    /// </summary>
    static TrophyManager.SingleTrophy Trophy(int id, bool hidden = false) => new TrophyManager.SingleTrophy
    {
        id = id, hidden = hidden, title_id = id * 10, desc_id = id * 10 + 1, icon_earned = new Sprite(), icon_unearned = new Sprite(),
    };

    /// <summary>
    /// Gives a panel the named Text and Image children it shows its trophy through.
    /// </summary>
    static TrophyPanel Entry(string name, Transform parent)
    {
        var panel = Add<TrophyPanel>(name, parent);
        foreach (var child in new[] { "Headline", "Description" })
            Add<Text>(child, panel.transform);
        foreach (var child in new[] { "Image", "Background" })
            Add<Image>(child, panel.transform);
        return panel;
    }

    void Build(params TrophyManager.SingleTrophy[] trophies)
    {
        Line(10, "First", "Erste");
        Line(11, "Do it", "Mach es");
        Line(20, "Secret", "Geheim");
        Line(21, "Hidden deed", "Verborgene Tat");
        Engine.Build(() => Scene(trophies));
        Engine.Frame(0.1f);
    }

    void Scene(TrophyManager.SingleTrophy[] trophies)
    {
        var view = Add<TrophyPanelView>();
        foreach (var t in trophies)
            (list[t.id] = Entry("Entry", view.transform)).TrophyID = t.id;
        var popup = Entry("Popup", null);
        // The popup is registered as a prefab and handed to the manager as TrophyAnimation, so
        // each award shows a copy of it.
        Engine.Prefab(popup.gameObject);
        popup.gameObject.AddComponent<PlayAudio>().trophyPop = popup.gameObject;
        manager = Add<TrophyManager>();
        manager.TrophyAnimation = popup.gameObject;
        manager.FadeCanvasPrefab = Engine.Prefab(new GameObject("Fade"));
        manager.trophies = trophies;
    }

    static TrophyPanel[] Popups() => Object.FindObjectsOfType<PlayAudio>().Select(p => p.GetComponent<TrophyPanel>()).ToArray();

    [Fact]
    public void EarnTrophy_SavesIt_ShowsTranslatedPopup_AndRefreshesList()
    {
        Options.SetLanguage(1);
        Build(Trophy(1), Trophy(2), Trophy(Platinum));

        manager.EarnTrophy(1);

        // Earning writes trophy_<id> as 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("trophy_1", 0));
        var popup = Assert.Single(Popups());
        Assert.Equal("Erste", popup.Headline.text);
        Assert.Equal("Mach es", popup.Description.text);
        Assert.Same(manager.GetTrophyById(1).icon_earned, popup.Logo.sprite);
        Assert.True(list[1].achieved);
        Assert.Equal("Erste", list[1].Headline.text);

        popup.GetComponent<PlayAudio>().DestroyTrophyPopup();
        Assert.Empty(Popups());
        // The prefab itself keeps no headline; only the copy that was shown got filled.
        Assert.Null(manager.TrophyAnimation.GetComponent<TrophyPanel>().HeadlineTxt);
    }

    [Fact]
    public void TrophiesEarnedDuringAPopup_AreQueued_ThenPlatinumFollows()
    {
        Build(Trophy(1), Trophy(2), Trophy(Platinum));
        manager.EarnTrophy(1);
        // The second award waits while the first popup is open, and platinum is not yet earned.
        manager.EarnTrophy(2);
        Assert.Equal("First", Assert.Single(Popups()).Headline.text);
        Assert.False(manager.GetTrophyById(Platinum).earned);

        Popups()[0].GetComponent<PlayAudio>().DestroyTrophyPopup();
        Assert.Equal("Secret", Assert.Single(Popups()).Headline.text);

        // Closing the last queued popup earns platinum, which opens one more popup and marks its
        // list entry.
        Popups()[0].GetComponent<PlayAudio>().DestroyTrophyPopup();
        Assert.True(manager.GetTrophyById(Platinum).earned);
        Assert.Single(Popups());
        Assert.True(list[Platinum].achieved);
    }

    [Fact]
    public void DuplicateAndUnknownAwards_ShowNothingMore()
    {
        Build(Trophy(1), Trophy(2), Trophy(Platinum));
        manager.EarnTrophy(1);
        // A repeat award and an unknown id queue nothing, so closing the first popup leaves none
        // open.
        manager.EarnTrophy(1);
        manager.EarnTrophy(99);

        Popups()[0].GetComponent<PlayAudio>().DestroyTrophyPopup();
        Assert.Empty(Popups());
    }

    [Fact]
    public void EarnedFlags_ComeFromPlayerPrefs_AndOneManagerPersists()
    {
        // Earned flags are read from PlayerPrefs, and after loading a scene that builds a second
        // manager, the first stays the only one.
        PlayerPrefs.SetInt("trophy_1", 1);
        PlayerPrefs.SetInt("trophy_2", 0);
        Engine.RegisterScene("next", () => Scene(new[] { Trophy(1), Trophy(2) }));
        Build(Trophy(1), Trophy(2));
        var first = manager;
        Assert.True(first.GetTrophyById(1).earned);
        Assert.False(first.GetTrophyById(2).earned);

        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("next");
        Engine.Frame(0.1f);

        Assert.Same(first, TrophyManager.instance);
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<TrophyManager>()));
    }

    [Fact]
    public void TrophyList_HidesUnearnedHiddenText_AndShowsStateIcons()
    {
        Build(Trophy(2, hidden: true), Trophy(Platinum));
        var entry = list[2];
        // A hidden trophy not yet earned shows its title but ??? as its description, with the
        // unearned icon; earning it shows the real text and icon and a redder background.
        Assert.Equal("Secret", entry.Headline.text);
        Assert.Equal("???", entry.Description.text);
        Assert.Same(manager.GetTrophyById(2).icon_unearned, entry.Logo.sprite);
        var unearnedBackground = entry.BackgroundColor.color;

        manager.EarnTrophy(2);

        Assert.Equal("Hidden deed", entry.Description.text);
        Assert.Same(manager.GetTrophyById(2).icon_earned, entry.Logo.sprite);
        Assert.True(entry.BackgroundColor.color.r > unearnedBackground.r);
    }

    [Fact]
    public void EarnTrophyAction_TakesListParameter_OrClampedField()
    {
        Build(Trophy(0), Trophy(5), Trophy(Platinum));
        var byParameter = Add<Cutscene>();
        // The action reads trophy id 5 from list parameter 3; with no parameter, its timeToPause
        // of -3 gives trophy 0.
        byParameter.parameters.Add(new ActionParameter { ID = 3, intValue = 5 });
        byParameter.actions.Add(new ActionEarnTrophy { parameterID = 3, timeToPause = 0 });
        byParameter.Interact();
        Assert.True(manager.GetTrophyById(5).earned);
        Assert.False(manager.GetTrophyById(0).earned);

        var byField = Add<Cutscene>();
        byField.actions.Add(new ActionEarnTrophy { timeToPause = -3 });
        byField.Interact();
        Assert.True(manager.GetTrophyById(0).earned);
    }
}
