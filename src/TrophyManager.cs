/*
 * A persistent singleton that records trophies. The first instance survives scene loads, spawns a
 * fade canvas that also persists, and reads each trophy's earned flag from the PlayerPrefs key
 * "trophy_" plus its id. EarnTrophy saves a trophy and shows it in a TrophyAnimation popup. While
 * another popup is up, the trophy is queued instead, and FinishedShowingTrophy, called from
 * PlayAudio when a popup closes, shows the next one. Trophy 59215 is earned automatically once all
 * other trophies are earned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AC;

public class TrophyManager : MonoBehaviour
{

    public static TrophyManager instance;

    [System.Serializable]
    public class SingleTrophy {
        public int id;
        public bool hidden;
        public int title_id;
        public int desc_id;
        public string googlePlayID;
        public Sprite icon_earned;
        public Sprite icon_unearned;

        public bool earned;
    }

    public SingleTrophy[] trophies;
    public GameObject TrophyAnimation;
    private Queue<SingleTrophy> EarnQueue;
    public GameObject FadeCanvasPrefab;

    private void Awake() {
        // Later copies destroy themselves and return before spawning another fade canvas, so only
        // the first instance creates one.
        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);


        var fade = Instantiate(FadeCanvasPrefab);
        DontDestroyOnLoad(fade);

        EarnQueue = new Queue<SingleTrophy>();

        foreach (var t in trophies) {
            // A missing key returns -1. Only positive stored values count as earned.
            var p = PlayerPrefs.GetInt("trophy_"+t.id,-1);
            t.earned = (p > 0);
        }

        CheckPlatinumTrophy();
    }
    public void CheckSteamTrophies() {
    }
    /// <summary>
    /// Fetches an AC speech line by id and translates it unless language 0, the original text, is
    /// active. It then turns literal backslash-n sequences into newlines, and returns an empty
    /// string when the line does not exist.
    /// </summary>
    public static string GetCurrentTranslation(int id)
    {
        var speech = KickStarter.speechManager.GetLine(id);

        if (speech == null) {
            return string.Empty;
        }

        string text = speech.text;
        int language = Options.GetLanguage();

        if (language > 0)
        {
            text = KickStarter.runtimeLanguages.GetTranslation(text, id, language);
        }

		text = text.Replace("\\n", "\n");
        return text;
    }
    /// <summary>
    /// Linear search that returns the first trophy with the id, or null.
    /// </summary>
    public SingleTrophy GetTrophyById(int _id) {
        foreach (var t in trophies) {
            if (t.id == _id) {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Shows the next queued trophy, or if the queue is empty, frees the popup slot and rechecks
    /// platinum, so that its popup can show.
    /// </summary>
    public void FinishedShowingTrophy() {
        if (EarnQueue.Count > 0) {
            var thisTrophy = EarnQueue.Dequeue();
            AnimateTrophyEarn(thisTrophy);
            return;
        }
        showingTrophy = false;
        CheckPlatinumTrophy();
    }

    void AnimateTrophyEarn(SingleTrophy trophy) {
        showingTrophy = true;
        var inst = Instantiate(TrophyAnimation);
        var panel = inst.GetComponent<TrophyPanel>();
        panel.HeadlineTxt = GetCurrentTranslation(trophy.title_id);
        panel.DescriptionTxt = GetCurrentTranslation(trophy.desc_id);
        panel.AchievedLogo = trophy.icon_earned;
        panel.achieved = true;
        panel.UpdateView();
    }

    private bool showingTrophy = false;
    void EarnSteamTrophy(SingleTrophy trophy) {
    }


    void CheckPlatinumTrophy() {
        foreach (var t in trophies) {
            // The aggregate trophy is skipped so its own earned flag does not block it. If any
            // other trophy is unearned, nothing happens.
            if (t.id == 59215) continue;
            if (!t.earned) {
                return;
            }
        }
        EarnTrophy(59215);
    }
    public void EarnTrophy(int id)
    {
        var trophy = GetTrophyById(id);
        if (trophy == null) {
            return;
        }

        // Repeat calls for an already earned trophy return here, so a trophy is saved and shown at
        // most once.
        if (trophy.earned) {
            return;
        }
        PlayerPrefs.SetInt("trophy_"+id, 1);
        
        trophy.earned = true;
        EarnSteamTrophy(trophy);
        // showingTrophy marks the single popup slot. New trophies wait in EarnQueue until
        // FinishedShowingTrophy takes them out one at a time.
        if (showingTrophy) {
            EarnQueue.Enqueue(trophy);
        } else {
            AnimateTrophyEarn(trophy);
            // If this was the last missing trophy, this call earns 59215. Because showingTrophy is
            // now true, that trophy is queued behind the popup just created instead of being shown
            // on top of it.
            CheckPlatinumTrophy();
            TrophyPanelView.instance.UpdateShowing();
        }
    }
}
