/*
 * Sets the animator's PlayingYes flag on Start and forwards scene switches to the MenuOptions in
 * MenManag. ShowCursor makes the cursor visible and unlocked.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour
{

    public MenuOptions MenManag;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Animator>().SetBool("PlayingYes", true);
    }

    public void ShowCursor() {
        Cursor.visible = true;
        Screen.lockCursor = false;
    }

    public void StartAudio() {

    }

    public void SwitchScene() {
        MenManag.SwitchScene();
    }


    public void SwitchToCredits() {
        MenManag.SwitchSceneCredits();
    }

}
