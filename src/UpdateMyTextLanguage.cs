using UnityEngine;
using UnityEngine.UI;
public class UpdateMyTextLanguage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        UpdateText();
    }
    public void UpdateText() {
        // Always shows speech line 701 in the current language.
        gameObject.GetComponent<Text>().text = TrophyManager.GetCurrentTranslation(701);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
