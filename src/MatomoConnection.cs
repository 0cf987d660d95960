/*
 * A lazily created singleton: the first read of Instance builds a GameObject with this component
 * and marks it to survive scene loads, and later reads return that same component.
 */
using UnityEngine;

public class MatomoConnection : MonoBehaviour
{
    public int number = 0;
    static MatomoConnection instance;

    public static MatomoConnection Instance
    {
        get
        {
            // init
            if (instance == null)
            {
                // Creating the component from code means no scene object is needed.
                // DontDestroyOnLoad given a component keeps that component's GameObject.
                instance = new GameObject("MatomoConnection")
                    .AddComponent<MatomoConnection>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public void TrackEvent(string evt) {
        return;
    }

  
}
