/*
 * Lets another object, such as an animation event, start the credits fade to menu.
 */
using UnityEngine;

public class CreditsEndTrigger : MonoBehaviour {

	public CreditsManager CMan;

	public void EndCredits(){
		CMan.StartFadeToMenu ();
	}
}
