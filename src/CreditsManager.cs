/*
 * Fades the background music to silence over five seconds and triggers a black fadeout animation;
 * Start resets time scale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsManager : MonoBehaviour {

	public FadeMusic BackgroundMusic;
	public Animator BlackAboveAll;




	public void StartFadeToMenu(){
		BackgroundMusic.StartFading (5f, 0f);
		BlackAboveAll.SetTrigger ("StartFadeout");
	}



	void Start(){
        // Resets any pause left over from an earlier scene.
        Time.timeScale = 1f;
	}

    void Awake(){
        Cursor.visible = true;
    }

}
