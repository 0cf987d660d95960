/*
 * Logs a message, then runs the assigned Interaction when Run is called.
 */
using UnityEngine;
using AC;

public class RunActionList : MonoBehaviour
{
    public Interaction interaction;


    public void Run() {
        Debug.Log("Skipping");
        interaction.Interact();
    }

    void Start()
    {
        
    }
}
