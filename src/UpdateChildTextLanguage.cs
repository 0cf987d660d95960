/*
 * Refreshes the translated text of a child named "Text" through its UpdateMyTextLanguage. It
 * returns quietly if the child or that component is missing.
 */
using UnityEngine;

public class UpdateChildTextLanguage : MonoBehaviour
{
    public void UpdateLanguage() {
        var child = transform.Find("Text");
        if (child == null) {
            return;
        }
        var text = child.gameObject;
        if (text == null) {
            return;
        }
        var Txt = text.GetComponent<UpdateMyTextLanguage>();
        if (Txt == null) {
            return;
        }
        Txt.UpdateText();
    }

}
