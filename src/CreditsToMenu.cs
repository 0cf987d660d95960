using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class CreditsToMenu : MonoBehaviour {

    public void SwitchSceneCredits()
    {
        // The scene must be named "startsplash" and be included in the build.
        StartCoroutine(LoadYourAsyncScene("startsplash"));
    }
	
	IEnumerator LoadYourAsyncScene(string SceneName)
	{
		// The Application loads the Scene in the background as the current Scene runs.
		
		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneName);
		// Yields one frame at a time until loading completes.
		while(!asyncLoad.isDone)
        {
			yield return null;
		}
	}

}
