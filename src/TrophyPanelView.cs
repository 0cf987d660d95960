using UnityEngine;

/// <summary>
/// The trophy list: fills each TrophyPanel under it from the TrophyManager trophy with that panel's
/// TrophyID, in the current language.
/// </summary>
public class TrophyPanelView : MonoBehaviour
{
    public static TrophyPanelView instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateShowing();
    }

    public void UpdateShowing() {
        foreach (Transform child in transform) {
            var panel = child.GetComponent<TrophyPanel>();
            if (panel == null) {
                continue;
            }
            var trophy = TrophyManager.instance.GetTrophyById(panel.TrophyID);
            if (trophy == null) {
                continue;
            }
            panel.HeadlineTxt = TrophyManager.GetCurrentTranslation(trophy.title_id);
            panel.DescriptionTxt = TrophyManager.GetCurrentTranslation(trophy.desc_id);
            panel.HiddenTrophy = trophy.hidden;
            panel.achieved = trophy.earned;
            panel.AchievedLogo = trophy.icon_earned;
            panel.UnachievedLogo = trophy.icon_unearned;
            panel.UpdateView();
        }
    }
}
