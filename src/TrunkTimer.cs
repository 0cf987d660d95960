/*
 * Runs the timed trunk scene. Every frame it refreshes its flags, adds to the global
 * MainPauseTimer and forces the inventory trashcan to stay hidden. Outside dialogue, dialogue
 * audio and cutscenes, it counts seconds until the TrunkTimeUp action list runs once. While the
 * local CaroIsInTrunkWIthPlayer flag is set, it runs CarolineScared after 23 seconds. After 46
 * seconds it runs CarolineCry with a small random chance each frame. TrunkHasEnded stops the
 * countdown from outside and runs killCutscenes.
 */
using UnityEngine;
using AC;

public class TrunkTimer : MonoBehaviour
{
    public ActionList CarolineScared;
    public ActionList CarolineCry;
    public ActionList TrunkTimeUp;

    public Cutscene killCutscenes;

    float SecondsPassed;
    bool LastFramePlayerDialogue;
    bool HasDoneFirstRound;
    bool IsInDialogue;

    bool CaroIsInTrunkWithYou;

    bool CarolineHasCried;
    bool CarolineHasSaidSheIsScared;
    /// <summary>
    /// Once set, this stops all further timed events until the component is recreated; ResetTimer
    /// does not clear it.
    /// </summary>
    bool TrunkEnded;

    /// <summary>
    /// Starts at a 3 second grace period, which blocks the timed events at scene start.
    /// </summary>
    float PostEventTimer = 3;
    int FrameCount = 5;

    public void TrunkHasEnded() {
        TrunkEnded = true;
        killCutscenes.Interact();
    }

    void Start()
    {
        SecondsPassed = 0;
    }


    void UpdateVariables() {
        HasDoneFirstRound = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.HasDoneFirstRound);
        IsInDialogue = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.IsInDialogue);

        CaroIsInTrunkWithYou = LocalVariables.GetBooleanValue((int)LocalVariable.CaroIsInTrunkWIthPlayer);
    }

    public void SetPostEventTimer(){
        PostEventTimer = 3;
    }
    public void ResetTimer() {
        SecondsPassed = 0;
        CarolineHasCried = false;
        CarolineHasSaidSheIsScared = false;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateVariables();
        AC.GlobalVariables.SetFloatValue((int)GlobalVariable.MainPauseTimer, AC.GlobalVariables.GetFloatValue((int)GlobalVariable.MainPauseTimer) + Time.deltaTime);

        var TrashcanElement = PlayerMenus.GetElementWithName("Inventory", "Trashcan");
        // The trashcan is hidden and the menu recalculated every frame, whatever item is selected.
        TrashcanElement.IsVisible = false;
        PlayerMenus.GetMenuWithName("Inventory").ResetVisibleElements();
        PlayerMenus.GetMenuWithName("Inventory").Recalculate();

        // Entering or leaving dialogue restarts the 3 second grace period.
        if (LastFramePlayerDialogue != IsInDialogue) {
            SetPostEventTimer();
        }
        LastFramePlayerDialogue = IsInDialogue;
        if (IsInDialogue || KickStarter.dialog.AudioIsPlaying() || !KickStarter.stateHandler.IsInGameplay()) {
            return;
        }

        // Time keeps counting during the grace period; only the checks below wait for it.
        SecondsPassed += Time.deltaTime;

        if (PostEventTimer > 0) {
            PostEventTimer -= Time.deltaTime;
            return;
        }

        if (TrunkEnded) {
            return;
        }

        // The limit is 22 seconds in the first round and 60 in later rounds. In the first round,
        // time-up fires once 22 seconds pass, before the 23 second scared line could run, so the
        // lines below only occur in later rounds.
        if (SecondsPassed > (HasDoneFirstRound ? 60 : 22)) {
            TrunkTimeUp.Interact();
            TrunkEnded = true;
        } else if (CaroIsInTrunkWithYou) {
            if (!CarolineHasSaidSheIsScared && SecondsPassed > 23) {
                CarolineScared.Interact();
                CarolineHasSaidSheIsScared = true;
            } else if (!CarolineHasCried && SecondsPassed > 23+23 && Random.Range(1f,100f) > 95f) {
                CarolineCry.Interact();
                CarolineHasCried = true;
            }
        }
    }
}
