/*
 * Turns the device locale's language code into a language index. The code is read from the Android
 * java.util.Locale default through the JNI wrappers. Awake stores the component in the static
 * script field so other scripts can call it; MenuOptions passes the result to Options.SetLanguage.
 */
using System.Collections.Generic;
using UnityEngine;

public class SteamLanguage : MonoBehaviour
{
    private string steam_uiLanguage;

    public static SteamLanguage script;
    void Awake() {
        // If more than one instance exists, the last one to wake overwrites script.
        script = this;
    }
    public int GetSteamLanguageCode()
    {
        // Stays "en" if the locale lookup returns null.
        var language = "en";
        using (AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale"))
        {
            if (cls != null)
            {
                using (AndroidJavaObject locale = cls.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    if (locale != null)
                    {
                        language = locale.Call<string>("getLanguage");
                        Debug.Log("Android lang: " + language);

                    }
                    else
                    {
                        Debug.Log("locale null");

                    }
                }
            }
            else Debug.Log("cls null");
        }

        // Any code not listed falls into the default case with "en" and returns 0. For example,
        // "de" returns 1 and "ja" returns 0.
        switch (language) {
            case "en": default:
                return 0; // English
            case "fr":
                return 2; // French
            case "de":
                return 1; // German
            case "it":
                return 5; // italian
            case "es":
                return 4; // spanish
            case "ru":
                return 3; // russian
            case "pt":
                return 6; // brasilian
        }
    }

    static Dictionary<string, int> bz;
}
