/*
 * Shows the current language name and cycles to the next on request, saving it and refreshing a
 * trophy panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSwitch : MonoBehaviour {

	private int curLanguage;
	private int numLanguages = 7;
	private string[] languages = new string[7]{"english", "german", "french", "russian", "spanish","italian","braz. port."};

	public Text textfield;
	public TrophyPanelView trophyPanelView;

	// Use this for initialization
	void Start () {
		curLanguage = AC.Options.GetLanguage ();
		textfield.text = languages [curLanguage];
	}
	
	public void cycleLanguage(){
		// After index 6 it wraps back to 0.
		curLanguage = (curLanguage + 1) % numLanguages;
		AC.Options.SetLanguage (curLanguage);
		textfield.text = languages [curLanguage];
		// A tagged panel in the scene takes priority over the assigned field.
		GameObject g = GameObject.FindWithTag ("TrophyPanelView");
		if(g != null){
			g.GetComponent<TrophyPanelView>().UpdateShowing();
		} else {
			trophyPanelView.UpdateShowing ();
		}
	}
}
