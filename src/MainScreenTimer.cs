/*
 * Drives the forest round countdown. Every frame it reads flags from AC global and local variables
 * and adds to the global MainPauseTimer. It also shows or hides the inventory's trashcan element
 * to match the selected item. Outside dialogue, dialogue audio and cutscenes, it advances a round
 * timer, plays the owl warning shortly before the deadline and runs the GetShot action list when
 * the deadline passes. Other code can call ResetTimer to start a new round and SetPostEventTimer
 * to add a short grace period.
 */
using UnityEngine;
using AC;
using UnityEngine.SceneManagement;
using UnityEngine.VFX;

public class MainScreenTimer : MonoBehaviour
{

    public Sound OwlsAtNight;
    /// <summary>
    /// Seconds into the current round. ResetTimer sets it back to zero, and it runs at double speed
    /// while four or more items are carried.
    /// </summary>
    float SecondsPassed;
    public ActionList GetShot;
    bool LastFramePlayerDialogue;
    bool HasDoneFirstRound;
    bool IsInDialogue;
    bool PlayerIsInCamper;
    bool ForestGameplay;
    bool CamperDoorBlocked;
    bool HasPlayedOwlWarning;
    bool PlayerIsWalking;

    TrashcanInventory trashInv;
    /// <summary>
    /// Grace period in seconds during which the deadline check is skipped. It starts at 5, and each
    /// change of dialogue state sets it to 3.
    /// </summary>
    float PostEventTimer = 5;

    public int FirstRoundTime = 30;
    public int OtherRoundsTime = 120;
    /// <summary>
    /// Lead time of the owl warning. For the first round it plays after 30 - 15 = 15 seconds, and
    /// for later rounds after 120 - 15 = 105 seconds.
    /// </summary>
    public int WarningPreTime = 15;

    void Start()
    {
        SecondsPassed = 0;
    }

    void UpdateVariables() {
        HasDoneFirstRound = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.HasDoneFirstRound);
        IsInDialogue = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.IsInDialogue);
        PlayerIsInCamper = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.PlayerIsInCamper);

        ForestGameplay = AC.GlobalVariables.GetBooleanValue((int)GlobalVariable.ForestGameplay);
        CamperDoorBlocked = LocalVariables.GetBooleanValue((int)LocalVariable.CamperDoorBlocked);
        PlayerIsWalking = KickStarter.player.IsPathfinding();
    }

    public void SetPostEventTimer(){
        PostEventTimer = 3;
    }
    public void ResetTimer() {
        SecondsPassed = 0;
        HasPlayedOwlWarning = false;
    }

    /// <summary>
    /// Hide delay for the trashcan. It starts at 0, so the first hide happens immediately; after
    /// that it is 15, so later hides wait 15 frames without a selected item.
    /// </summary>
    int FrameCount;
    // Update is called once per frame
    void Update()
    {
        UpdateVariables();
        // This runs before the early return below, so the pause timer also grows during dialogue
        // and cutscenes.
        AC.GlobalVariables.SetFloatValue((int)GlobalVariable.MainPauseTimer, AC.GlobalVariables.GetFloatValue((int)GlobalVariable.MainPauseTimer) + Time.deltaTime);

        var TrashcanElement = PlayerMenus.GetElementWithName("Inventory", "Trashcan");
        // check if trash can element should be activated
        if ((KickStarter.runtimeInventory.SelectedItem != null) != TrashcanElement.IsVisible)
        {
            // Hiding is delayed, but showing is immediate. Showing also stores the selected item
            // on the trashcan's TrashcanInventory, so its RemoveCurrentItem knows what to delete.
            if (KickStarter.runtimeInventory.SelectedItem == null) {
                FrameCount --;
                if (FrameCount <= 0) {
                    TrashcanElement.IsVisible = false;
                    PlayerMenus.GetMenuWithName("Inventory").ResetVisibleElements();
                    PlayerMenus.GetMenuWithName("Inventory").Recalculate();
                    FrameCount = 15;
                }
            } else {
                TrashcanElement.IsVisible = true;
                TrashcanElement.GetObjectToSelect(0).GetComponent<TrashcanInventory>().lastItem = KickStarter.runtimeInventory.SelectedItem;
                PlayerMenus.GetMenuWithName("Inventory").ResetVisibleElements();
                PlayerMenus.GetMenuWithName("Inventory").Recalculate();
            }
        }

        // Both entering and leaving dialogue restart the grace period.
        if (LastFramePlayerDialogue != IsInDialogue) {
            SetPostEventTimer();
        }
        LastFramePlayerDialogue = IsInDialogue;
        if (IsInDialogue || KickStarter.dialog.AudioIsPlaying() || !KickStarter.stateHandler.IsInGameplay()) {
            return;
        }

        // Example: with 4 items carried, 10 real seconds add 20 to SecondsPassed.
        var VariableTimeSpeedUp = KickStarter.runtimeInventory.GetNumberOfItemsCarried() >= 4 ? 2 : 1;

        // In the first round, time only passes while the player is outside the camper; in later
        // rounds it passes everywhere.
        if (HasDoneFirstRound || !PlayerIsInCamper) {
            SecondsPassed += Time.deltaTime*VariableTimeSpeedUp;
        }

        // SecondsPassed has already advanced above, so the grace period only delays the check and
        // does not pause the round.
        if (PostEventTimer > 0) {
            PostEventTimer -= Time.deltaTime;
            return;
        }

        if (ForestGameplay && !PlayerIsWalking) {
            // ResetTimer runs right after GetShot, which zeroes the time and clears
            // HasPlayedOwlWarning so the next round warns again. The owl check below then sees 0
            // seconds and does not play.
            if (SecondsPassed > (HasDoneFirstRound ? OtherRoundsTime : FirstRoundTime)) {
                GetShot.Interact();
                ResetTimer();
            }

            if (!HasPlayedOwlWarning) {
                if (SecondsPassed > (HasDoneFirstRound ? OtherRoundsTime : FirstRoundTime)-WarningPreTime) {
                    OwlsAtNight.Play();
                    HasPlayedOwlWarning = true;
                }
            }
        }
    }
}
