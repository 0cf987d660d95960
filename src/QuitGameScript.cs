/*
 * Logs a message and quits the application. Application.Quit has no effect in the editor.
 */
using UnityEngine;

public class QuitGameScript : MonoBehaviour
{

    public void EndGame() {
        Debug.Log("Ending game now");
        Application.Quit();
    }
}
