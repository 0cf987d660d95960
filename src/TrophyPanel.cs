/*
 * Fills a trophy card. UpdateView finds the Headline, Description, Image and Background children
 * by name when their fields are unset. It then writes the texts, picks the achieved or unachieved
 * sprite and tints the background. It runs on Start, and TrophyManager also calls it right after
 * setting the fields on a new popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrophyPanel : MonoBehaviour
{

    public Text Headline;
    public Text Description;
    public Image Logo;
    public Sprite UnachievedLogo;
    public Image BackgroundColor;
    public Sprite AchievedLogo;
    public string HeadlineTxt;
    public string DescriptionTxt;

    public int TrophyID;
    public bool HiddenTrophy;

    /// <summary>
    /// Controls which sprite, tint and description are shown. TrophyManager sets it to true for
    /// earn popups.
    /// </summary>
    public bool achieved = false;


    void Start()
    {
        UpdateView();
    }
    public void Achieve() {
        UpdateView();
    }

    public void UpdateView() {
        // A NullReferenceException anywhere below is caught and ignored, so the remaining steps
        // are skipped without an error.
        try {
            if (Headline == null && gameObject.transform.Find("Headline") != null) {
                var text = gameObject.transform.Find("Headline").gameObject;
                if (text != null) {
                    Headline = text.GetComponent<Text>();
                }
            }
            if (Headline != null && HeadlineTxt != null) {
                Headline.text = HeadlineTxt;
            }

            if (Description == null && gameObject.transform.Find("Description") != null) {
                var text = gameObject.transform.Find("Description").gameObject;
                if (text != null) {
                    Description = text.GetComponent<Text>();
                }
            }
            if (Description != null && DescriptionTxt != null) {
                // A hidden trophy that has not been achieved shows "???" instead of its
                // description.
                Description.text = !achieved && HiddenTrophy ? "???" : DescriptionTxt;
            }


            if (Logo == null && gameObject.transform.Find("Image") != null) {
                var image = gameObject.transform.Find("Image").gameObject;
                if (image != null) {
                    Logo = image.GetComponent<Image>();
                }
            }
            if (Logo != null) {
                // If the sprite for the current state is not set, the logo keeps its current
                // sprite.
                if (achieved ? AchievedLogo!=null : UnachievedLogo!=null ) {
                    Logo.sprite = achieved ? AchievedLogo : UnachievedLogo;
                }
            }


            if (BackgroundColor == null) {
                // Returning here is safe only because the background is the last step.
                if (gameObject.transform.Find("Background") == null) {
                    return;
                }
                var background = gameObject.transform.Find("Background").gameObject;
                if (background != null) {
                    BackgroundColor = background.GetComponent<Image>();
                }
            }
            if (BackgroundColor != null) {
                // Achieved cards get a lighter grey than unachieved ones; both use alpha 100 out
                // of 255.
                BackgroundColor.color = achieved ? new Color32(128, 128, 128, 100) : new Color32(41, 41, 41, 100);
            }
        } catch (System.NullReferenceException) {

        }

    }
}
