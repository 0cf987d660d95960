/*
 * Fires the Augen trigger at random intervals of 6 seconds plus 2.3 to 12.4 seconds, so 8.3 to
 * 18.4 seconds apart.
 */
using UnityEngine;

public class RandomAugen : MonoBehaviour
{
    public Animator Augen;
    public float Offset;

    private float Timer;
    private float RandomDelay;
    void ShowAugen() {
        Augen.SetTrigger("Augen");
        Timer = 0;
        RandomDelay = Random.Range(2.3f,12.4f);
    }

    void Start()
    {
        // A negative start value delays only the first trigger, by Offset seconds.
        Timer = -Offset;
        RandomDelay = Random.Range(2.3f,12.4f);
    }


    void Update()
    {
        Timer += Time.deltaTime;

        if (Timer > 6 + RandomDelay) {
            ShowAugen();
        }
    }
}
