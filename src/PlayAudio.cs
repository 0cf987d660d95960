/*
 * Public hooks for a trophy popup: play its sound, or tell TrophyManager the popup is done and
 * destroy it.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayAudio : MonoBehaviour
{
    public AudioSource aud;
    public GameObject trophyPop;

    public void PlaySoundNow() {
        aud.Play();
    }

    public void DestroyTrophyPopup() {
        TrophyManager.instance.FinishedShowingTrophy();
        Destroy(trophyPop);
    }
}
