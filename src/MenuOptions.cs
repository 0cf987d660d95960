/*
 * Controls the main menu. Start restores normal time, sets the language from SteamLanguage and
 * blanks every cursor texture on mobile and TV platforms. StartGame and StartCredits can fire only
 * once per scene: each sets the local IsMenuBlocked flag, closes the Pause, Options and Trophies
 * menus, fires an animator trigger and runs the music fade cutscene. StartGame also resets the
 * story's global variables for a new run. The actual scene load happens later through SwitchScene
 * or SwitchSceneCredits, which PlayMusic forwards to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using AC;

public class MenuOptions : MonoBehaviour
{
    public Animator UICanvasAnim;
    public Cutscene BackgroundMusicFade;
    public Texture blankTex;

    // Start is called before the first frame update
    void Start()
    {
        // Sets the time scale back to 1 so menu animations and time-based code run at normal speed
        // whatever the scale was before.
        Time.timeScale = 1;
        // Depends on SteamLanguage.script having been set in that component's Awake. The returned
        // index is passed directly to Options.SetLanguage.
        Options.SetLanguage(SteamLanguage.script.GetSteamLanguageCode());
        // On touch and TV platforms, every cursor texture, including the extra icons list, is
        // replaced with blankTex, so no cursor is drawn.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.tvOS) {
            // disable cursor
            KickStarter.cursorManager.waitIcon.texture = blankTex;
            KickStarter.cursorManager.pointerIcon.texture = blankTex;
            KickStarter.cursorManager.walkIcon.texture = blankTex;
            KickStarter.cursorManager.mouseOverIcon.texture = blankTex;
            for (int i=0;i<KickStarter.cursorManager.cursorIcons.Count;i++) {
                KickStarter.cursorManager.cursorIcons[i].texture = blankTex;
            }
        }
    }

    public void QuitGame() {
        Application.Quit();
    }

    public void StartCredits() {
        // The shared IsMenuBlocked flag makes StartCredits and StartGame exclude each other: after
        // either one runs, both return immediately.
        if (LocalVariables.GetBooleanValue((int)LocalVariable.IsMenuBlocked)) {
            return;
        }
        LocalVariables.SetBooleanValue((int)LocalVariable.IsMenuBlocked, true);
        PlayerMenus.GetMenuWithName("Pause").TurnOff(true);
        PlayerMenus.GetMenuWithName("Options").TurnOff(true);
        PlayerMenus.GetMenuWithName("Trophies").TurnOff(true);
        // This method only starts the fade-out; the credits scene is loaded separately, when
        // SwitchSceneCredits is called.
        UICanvasAnim.SetTrigger("StartCredits");
        BackgroundMusicFade.Interact();
    }

    public void StartGame() {
        if (LocalVariables.GetBooleanValue((int)LocalVariable.IsMenuBlocked)) {
            return;
        }
        LocalVariables.SetBooleanValue((int)LocalVariable.IsMenuBlocked, true);
        PlayerMenus.GetMenuWithName("Pause").TurnOff(true);
        PlayerMenus.GetMenuWithName("Options").TurnOff(true);
        PlayerMenus.GetMenuWithName("Trophies").TurnOff(true);
        UICanvasAnim.SetTrigger("StartFadeout");
        BackgroundMusicFade.Interact();

        // Puts every listed story variable back to its new-game value before playScene loads. Most
        // become false or 0. The exceptions are ForestGameplay, which is set to true, and
        // MurderReason, which is set to "sceneDeath".
        GlobalVariables.SetIntegerValue((int)GlobalVariable.IndexNextCutscene,0);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasMetCaro, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.GotKeys, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.PlayerIsInCamper, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasDoneFirstRound, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.CaroIsInTrunkWithPlayer, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsAtDoorInForest, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsShot, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.HasFinishedIntro, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.ShouldGameCrash, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.FixedVentBlunt, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.CamperDoorBlocked, false);
        GlobalVariables.SetIntegerValue((int)GlobalVariable.LockBoxSolveState, 0);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsInDialogue, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.WentIntoCabinFromWindow, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsMenuBlocked, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.TouchedUnlockingPanel, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.TakenWireOutOfPile, false);
        GlobalVariables.SetFloatValue((int)GlobalVariable.MainPauseTimer, 0);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.WireConnected, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.PlayerIsReachingIntoPipe, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.CamperIsOpeningDoor, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.PlayerIsCrouching, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.BoxInDoorInteractable, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.CurrentMusicTypePopTown, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.AlreadyAskedForSawdust, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.RecalculateMenu, false);
        GlobalVariables.SetIntegerValue((int)GlobalVariable.CameraRandomness, 0);
        GlobalVariables.SetIntegerValue((int)GlobalVariable.CameraReactingToBoxIn, 0);
        GlobalVariables.SetIntegerValue((int)GlobalVariable.ScreensShownToPlayer, 0);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.MainGameCrashed, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.WokeUpAlone, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.QuitCurrentMinigame, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.WaterPumpRunning, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.NightFellIn, false);
        GlobalVariables.SetStringValue((int)GlobalVariable.MurderReason, "sceneDeath");
        GlobalVariables.SetBooleanValue((int)GlobalVariable.IsWatchObjectHidden, false);
        GlobalVariables.SetBooleanValue((int)GlobalVariable.ForestGameplay, true);
    }

    public void SwitchScene()
    {
        // The scene name must be in the build's scene list for LoadSceneAsync to find it.
        StartCoroutine(LoadYourAsyncScene("playScene"));
    }

    public void SwitchSceneCredits() {
        StartCoroutine(LoadYourAsyncScene("credits"));
    }

    /// <summary>
    /// The coroutine only polls until the load finishes. The load uses single mode, so the current
    /// scene, including this object, is replaced.
    /// </summary>
    IEnumerator LoadYourAsyncScene(string SceneName)
    {
        // The Application loads the Scene in the background as the current Scene runs.

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneName);
        

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
